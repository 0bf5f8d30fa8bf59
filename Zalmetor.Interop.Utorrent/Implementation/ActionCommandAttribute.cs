namespace Zalmetor.Interop.Utorrent.Implementation
{
    using System;

    #region ActionCommandAttribute

    /// <summary>
    /// Represents a command that may be executed on the uTorrent's WebUI API.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class ActionCommandAttribute : Attribute
    {
        #region Fields

        /// <summary>
        /// Backing storage for the <see cref="Command" /> property.
        /// </summary>
        private string _command;

        #endregion

        /// <summary>
        /// Gets the formatted command string.
        /// </summary>
        /// <value>The command.</value>
        public string Command
        {
            // The string may hold composite-format placeholders such as {0} and {1}, which are
            // filled in by string.Format when the action string is built.
            get
            {
                return this._command;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionCommandAttribute" /> class.
        /// </summary>
        /// <param name="command">Command string.</param>
        public ActionCommandAttribute(string command)
        {
            // Stored as given; a null or empty command makes the action string empty, and the
            // request is then skipped.
            this._command = command;
        }
    }
    #endregion
}
