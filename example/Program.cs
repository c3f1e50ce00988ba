/*
 * Console example that saves one task from command-line arguments and prints it back.
 * TaskController.Save stores a task built from ConsoleTaskView's getters and gives the Task its
 * ID, as TaskControllerTests checks. The row read back by that ID is then handed to
 * updateViewDetailValues, which assigns its values to the view, and each setter prints one
 * labelled line instead of storing anything.
 */
using System;
using System.Globalization;
using Steward.Controller;
using Steward.Model;
using Steward.Repository;

namespace Steward.Example
{
    // A task's view over the console: it takes the values from the command line and writes what it is shown.
    class ConsoleTaskView : ITaskCreateView
    {
        /// <summary>
        /// Expected order: name, start date, end date, notes; with fewer than four arguments a
        /// getter throws.
        /// </summary>
        private readonly string[] fArgs;

        public ConsoleTaskView(string[] args)
        {
            fArgs = args;
        }

        public string TaskName { get { return fArgs[0]; } set { Console.WriteLine("Задача: " + value); } }
        public sbyte Repeatability { get { return 0; } set { Console.WriteLine("Повторяемост: " + value); } }
        /// <summary>
        /// Dates parse with the invariant culture, so a yyyy-MM-dd argument reads the same under
        /// any system culture.
        /// </summary>
        public DateTime StartDate { get { return DateTime.Parse(fArgs[1], CultureInfo.InvariantCulture); } set { Console.WriteLine("Начало: " + value.ToString("yyyy-MM-dd")); } }
        public DateTime EndDate { get { return DateTime.Parse(fArgs[2], CultureInfo.InvariantCulture); } set { Console.WriteLine("Край: " + value.ToString("yyyy-MM-dd")); } }
        public string Notes { get { return fArgs[3]; } set { Console.WriteLine("Бележки: " + value); } }
        /// <summary>
        /// Fields without an argument read as fixed defaults: no resolver, no resolve info, zero
        /// flags.
        /// </summary>
        public int? Resolver_ID { get { return null; } set { Console.WriteLine("Изпълнител: " + value); } }
        public string ResolveInfo { get { return null; } set { Console.WriteLine("Изпълнение: " + value); } }
        public sbyte Public { get { return 0; } set { Console.WriteLine("Публична: " + value); } }
    }

    class Program
    {
        static void Main(string[] args)
        {
            ConsoleTaskView view = new ConsoleTaskView(args);
            Task task = new Task();
            TaskController controller = new TaskController(view, task);
            // Save must run first: the task.ID used below is the ID it gives the task.
            controller.Save();

            Console.WriteLine("Записана задача " + task.ID + ":");
            controller.updateViewDetailValues(DBProc.Instance().GetTaskByID(task.ID));
        }
    }
}
