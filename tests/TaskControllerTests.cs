/*
 * Round-trips a task through TaskController and DBProc: a filled TaskView is saved, the stored
 * task is read by the ID Save gave it, and updateViewDetailValues copies it into an empty view
 * that must equal the original field by field.
 */
using System;
using Steward.Controller;
using Steward.Model;
using Steward.Repository;
using Xunit;

namespace Steward.Tests
{
    public class TaskControllerTests
    {
        /// <summary>
        /// Plain auto-properties, so whatever the controller writes can be compared afterwards.
        /// </summary>
        private class TaskView : ITaskCreateView
        {
            public string TaskName { get; set; }
            public sbyte Repeatability { get; set; }
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
            public string Notes { get; set; }
            public int? Resolver_ID { get; set; }
            public string ResolveInfo { get; set; }
            public sbyte Public { get; set; }
        }

        [Fact]
        public void SavedTaskReadsBackAndShowsTheSame()
        {
            TaskView view = new TaskView { TaskName = "Смяна на крушки", Repeatability = 2, StartDate = new DateTime(2026, 12, 1), EndDate = new DateTime(2026, 12, 31),
                Notes = "Вход А", Resolver_ID = 3, ResolveInfo = "Сменени", Public = 1 };
            Task task = new Task();
            new TaskController(view, task).Save();

            Task read = DBProc.Instance().GetTaskByID(task.ID);
            TaskView shown = new TaskView();
            new TaskController(shown, read).updateViewDetailValues(read);
            // Strict comparison over every property of both views.
            Assert.Equivalent(view, shown, true);

            DateTime start = shown.StartDate, end = shown.EndDate;
            // Showing a new task with default dates leaves the view's dates as they were.
            new TaskController(shown, read).updateViewDetailValues(new Task());
            Assert.Equal(start, shown.StartDate);
            Assert.Equal(end, shown.EndDate);
        }
    }
}
