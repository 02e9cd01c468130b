/*
 * Records executed actions on an undo stack and moves them between the undo and redo stacks,
 * executing or unexecuting them in batches. A shared lock makes Process, Undo and Redo ignore
 * calls made while one of them is running, so actions triggered during execution are neither
 * recorded nor run.
 */
namespace BRINOFEN.ObjectModel.Actions
{
	using BRINOFEN.Common;
	using BRINOFEN.ObjectModel.Collections;
	using System.Collections.Generic;

	public class ActionProcessor
	{
		private StackList<IAction> undoStack = new StackList<IAction>();
		private StackList<IAction> redoStack = new StackList<IAction>();
		private bool enableRecording = true;
		private Locker.Lock _lock = new Locker.Lock();
		
		public ActionProcessor()
		{
			SetMaxCapacity(100);
		}
		
		public void SetMaxCapacity(int maxCapacity)
		{
			undoStack.MaxCapacity = maxCapacity;
			redoStack.MaxCapacity = maxCapacity;
		}
		
		public void Clear()
		{			
			undoStack.Clear();
			redoStack.Clear();
		}

		public void Process(IAction action)
		{
			// The action is pushed before Execute runs, and any new action discards the redo
			// history.
			if(enableRecording && !_lock.IsLocked)
			{
				using(new Locker(_lock))
				{
					undoStack.Push(action);					
					redoStack.Clear();
					action.Execute();
				}
			}
		}
		
		public void Undo(int numberOfSteps)
		{
			if(_lock.IsLocked)			
				return;
				
			using(new Locker(_lock))
			{ ActionQueue actionQueue = new ActionQueue();
				// Moves up to numberOfSteps actions and stops early when the undo stack empties;
				// e.g. Undo(3) with two recorded actions moves two. All moved actions are then
				// unexecuted through one queue.
				while(numberOfSteps-- > 0 && CanUndo)
				{
					redoStack.Push(undoStack.Pop());
                    actionQueue.Enqueue(redoStack.Front);
				}
				actionQueue.UnExecuteAll();
			}
		}
		
		public void UndoAll()
		{
			Undo(undoStack.Count);
		}
		
		public void Redo(int numberOfSteps)
		{
			if(_lock.IsLocked)
				return;
			
			using(new Locker(_lock))
			{ ActionQueue actionQueue = new ActionQueue();
				while(numberOfSteps-- > 0 && CanRedo)
				{
					undoStack.Push(redoStack.Pop());
                    actionQueue.Enqueue(undoStack.Front);
				}
                actionQueue.ExecuteAll();
			}
		}
		
		public void RedoAll()
		{
			Redo(redoStack.Count);
		}

        public bool CanUndo
        {
            get { return undoStack.Front != null;}
        }

        public bool CanRedo
        {
            get { return redoStack.Front != null; }
        }

        public bool EnableRecording
        {
            get { return enableRecording; }
            set { enableRecording = value; }
        }

        public List<IAction> UndoItems
        {
            get { return new List<IAction>(undoStack); }
        }

        public List<IAction> RedoItems
        {
            get { return new List<IAction>(redoStack); }
        }
	}
}
