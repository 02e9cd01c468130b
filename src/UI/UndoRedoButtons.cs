/*
 * Two side-by-side buttons that undo or redo one step in the history of the area named by Area,
 * through that area's SceneManager processor.
 */
using System.Windows.Controls;

namespace BRINOFEN.UI
{
    /// <summary>Undo and Redo buttons on the history of one area (see SceneManager.GetActionProcessor).</summary>
    public class UndoRedoButtons : StackPanel
    {
        public string Area { get; set; }

        public UndoRedoButtons()
        {
            Orientation = Orientation.Horizontal;

            Button undo = new Button { Content = "Undo" };
            // Area is read on each click, so it may be set after the panel is built.
            undo.Click += (sender, e) => SceneManager.GetActionProcessor(Area).Undo(1);
            Children.Add(undo);

            Button redo = new Button { Content = "Redo" };
            redo.Click += (sender, e) => SceneManager.GetActionProcessor(Area).Redo(1);
            Children.Add(redo);
        }
    }
}
