/*
 * Routed event data carrying the previous and the new FileName when a file name changes, together
 * with the matching handler delegate type.
 */
using BRINOFEN.ObjectModel.Actions;
using System.Windows;

namespace BRINOFEN.UI
{
    public class FileNameChangedEventArgs : RoutedEventArgs
    {
        public FileNameChangedEventArgs(FileName oldFileName, FileName newFileName)
        {
            OldFileName = oldFileName;
            NewFileName = newFileName;
        }

        public FileName OldFileName { get; private set; }
        public FileName NewFileName { get; private set; }
    }

    public delegate void FileNameChangedEventHandler(object sender, FileNameChangedEventArgs e);
}
