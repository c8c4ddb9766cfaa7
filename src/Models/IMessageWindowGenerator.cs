/*
 * Dialog contract: open and save file pickers returning a path string, a help display, and
 * numbered message windows that each report which of three buttons the user chose.
 */
namespace DravoTo.Models
{

    public interface IMessageWindowGenerator
    {

        /// <summary>
        /// Takes a file-type filter and returns the chosen path as a string.
        /// </summary>
        string ShowOpenFileDialog(string filter);

        /// <summary>
        /// Also takes the file name offered first in the save dialog.
        /// </summary>
        string ShowSaveFileDialog(string filter, string defaultFilename);

        void ShowHelp();

        /// <summary>
        /// Each ShowMessage method returns a MessageWindowResult: Left, Center, or RightOrClose,
        /// which by its name also covers closing the window.
        /// </summary>
        MessageWindowResult ShowMessage1001();

        MessageWindowResult ShowMessage1002();

        MessageWindowResult ShowMessage1003();

        MessageWindowResult ShowMessage1004();

        MessageWindowResult ShowMessage1005();

        MessageWindowResult ShowMessage1006();

        MessageWindowResult ShowMessage1007();

        MessageWindowResult ShowMessage1008();

        MessageWindowResult ShowMessage1009();

        MessageWindowResult ShowMessage1010();

        MessageWindowResult ShowMessage9001();

        MessageWindowResult ShowMessage9002();

        MessageWindowResult ShowMessage9003();

        MessageWindowResult ShowMessage9004();

        /// <summary>
        /// Only message method taking an argument: the KeyboardLayoutType, Japanese or English, is
        /// passed in.
        /// </summary>
        MessageWindowResult ShowMessage9005(KeyboardLayoutType keyboardLayoutType);

        MessageWindowResult ShowMessage9006();

        MessageWindowResult ShowMessage9007();

        MessageWindowResult ShowMessage9008();

        MessageWindowResult ShowMessage9009();

        MessageWindowResult ShowMessage9010();

        MessageWindowResult ShowMessage9011();

        MessageWindowResult ShowMessage9012();

        /// <summary>
        /// The numbering goes straight from 9012 to 9014 with no 9013.
        /// </summary>
        MessageWindowResult ShowMessage9014();

        MessageWindowResult ShowMessage9015();

        MessageWindowResult ShowMessage9016();

        MessageWindowResult ShowMessage9017();

        MessageWindowResult ShowMessage9018();

        MessageWindowResult ShowMessage9019();

        MessageWindowResult ShowMessage9020();

        MessageWindowResult ShowMessage9021();

        MessageWindowResult ShowMessage9022();
    }
}
