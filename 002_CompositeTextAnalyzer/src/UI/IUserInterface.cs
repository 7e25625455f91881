using System;

namespace CompositeTextAnalyzer.UI
{
    /// <summary>
    /// Output contract used by the analyzer and processor; an implementation must also accept
    /// readInput to start a query.
    /// </summary>
    interface IUserInterface
    {
        /**
         * Reads the input from the client side
         */
        void readInput(string[] arguments);

        /**
         * Handles the display of the output to user
         */
        void showOutput(String output);

        /// <summary>
        /// Writes without a line break so the next call continues the same line, as used for tag
        /// labels and values.
        /// </summary>
        void showFormattedOutput(string output);
    }
}
