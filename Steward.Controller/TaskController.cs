/*
 * Moves task data both ways between an ITaskCreateView and a Model.Task. updateViewDetailValues
 * shows a given task in the view. Save copies the view's input into the task held since
 * construction, then passes it to the repository's IU_Task when Validate returns true.
 */
using System;

namespace Steward.Controller
{
    public class TaskController
    {
        #region Constructor or Constructor Methods
            public TaskController(ITaskCreateView view, Model.Task task)
            {
                _view = view;
                _task = task;
            }
        #endregion

        #region Variables and Properties
                private ITaskCreateView _view;
                private Model.Task _task;
        #endregion

        #region Main Methods
            /// <summary>
            /// Reads from the task passed in, not _task, so showing a task here does not change
            /// which task Save writes.
            /// </summary>
            public void updateViewDetailValues(Model.Task task)
            {
                _view.TaskName = task.Name;
                _view.Repeatability = task.Repeatability;
                // Skips dates still at DateTime.MinValue, the default for an unset DateTime, so
                // the view keeps its own date.
                if (task.StartDate > DateTime.MinValue) { _view.StartDate = task.StartDate; }
                if (task.EndDate > DateTime.MinValue) { _view.EndDate = task.EndDate; }
                _view.Notes = task.Notes;
                _view.Resolver_ID = task.Resolver_ID;
                _view.ResolveInfo = task.ResolveInfo;
                _view.Public = task.Public;

            }

            private void updateObjectWithViewValues(Model.Task task)
            {
                task.Name = _view.TaskName;
                task.Repeatability = _view.Repeatability;
                task.StartDate = _view.StartDate;
                task.EndDate = _view.EndDate;
                task.Notes = _view.Notes;
                task.Resolver_ID = _view.Resolver_ID;
                task.ResolveInfo = _view.ResolveInfo;
                task.Public = _view.Public;
            }

            public bool Validate()
            {
                return true;
            }

            public void Save() {
                // Copies first, so Validate and IU_Task see the user's latest input rather than
                // the old field values.
                updateObjectWithViewValues(_task);
                if (Validate()) { Steward.Repository.DBProc.Instance().IU_Task(_task); }
            }
        #endregion
    }
}
