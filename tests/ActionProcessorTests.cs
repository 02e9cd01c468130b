/*
 * Checks ActionProcessor's history rules using actions that only write "do path" or "undo path" to
 * a shared list. The rules are: newest-first undo, in-order redo, redo cleared by a new action,
 * oldest dropped at capacity, nested and unrecorded actions dropped, and stopping at either end.
 */
using System.Collections.Generic;
using BRINOFEN.ObjectModel.Actions;
using Xunit;

namespace BRINOFEN.Tests
{
    public class ActionProcessorTests
    {
        /// <summary>An action that records, in a shared log, when it is executed and undone.</summary>
        private class RecordingAction : IAction
        {
            private readonly List<string> log;

            public RecordingAction(string path, List<string> log)
            {
                Path = path;
                this.log = log;
            }

            /// <summary>
            /// Code to run inside Execute, used to start a second action while this one is still
            /// executing.
            /// </summary>
            public System.Action OnExecute;
            public string Path { get; private set; }
            public object OldValue { get { return null; } }
            public object NewValue { get { return null; } }
            public string Description { get { return Path; } }

            public void Execute()
            {
                log.Add("do " + Path);
                if (OnExecute != null)
                    OnExecute();
            }

            public void UnExecute()
            {
                log.Add("undo " + Path);
            }
        }

        private readonly List<string> log = new List<string>();
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with an empty log and a
        /// fresh processor.
        /// </summary>
        private readonly ActionProcessor processor = new ActionProcessor();

        private void Process(params string[] paths)
        {
            foreach (string path in paths)
                processor.Process(new RecordingAction(path, log));
        }

        [Fact]
        public void UndoesNewestFirstAndRedoesInOrder()
        {
            Process("a", "b", "c");
            // Clearing after setup leaves only the undo and redo entries to compare.
            log.Clear();

            processor.Undo(2);
            Assert.Equal(new[] { "undo c", "undo b" }, log);

            log.Clear();
            processor.Redo(2);
            // Redo replays the undone actions oldest first: b, then c.
            Assert.Equal(new[] { "do b", "do c" }, log);
        }

        [Fact]
        public void NewActionClearsRedo()
        {
            Process("a", "b");
            processor.Undo(1);
            Process("c");

            Assert.False(processor.CanRedo);
            // UndoItems lists the newest first; b was undone before c arrived, so it is gone and
            // cannot be redone.
            Assert.Equal(new[] { "c", "a" }, processor.UndoItems.ConvertAll(action => action.Path));
        }

        [Fact]
        public void CapacityDropsOldest()
        {
            processor.SetMaxCapacity(2);
            Process("a", "b", "c");

            // With room for two, processing a, b and c drops a.
            Assert.Equal(new[] { "c", "b" }, processor.UndoItems.ConvertAll(action => action.Path));
        }

        [Fact]
        public void ActionStartedWhileAnotherExecutesIsDropped()
        {
            RecordingAction outer = new RecordingAction("outer", log);
            outer.OnExecute = () => Process("inner");
            processor.Process(outer);

            // There is no "do inner" entry and only one history item, so the inner action was
            // neither executed nor recorded.
            Assert.Equal(new[] { "do outer" }, log);
            Assert.Single(processor.UndoItems);
        }

        [Fact]
        public void RecordingOffDropsActions()
        {
            processor.EnableRecording = false;
            Process("a");

            // With recording off, the action is not executed either, so the log stays empty.
            Assert.Empty(log);
            Assert.False(processor.CanUndo);
        }

        [Fact]
        public void UndoAndRedoStopAtTheEnd()
        {
            Process("a");
            log.Clear();

            // Asking for five steps with only one recorded undoes that one and stops.
            processor.Undo(5);
            Assert.Equal(new[] { "undo a" }, log);
            Assert.False(processor.CanUndo);

            log.Clear();
            processor.Redo(5);
            Assert.Equal(new[] { "do a" }, log);
            Assert.False(processor.CanRedo);
        }
    }
}
