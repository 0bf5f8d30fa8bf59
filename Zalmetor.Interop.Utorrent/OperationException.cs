namespace Zalmetor.Interop.Utorrent
{
    using System;
    using System.Runtime.Serialization;

    #region OperationException

    /// <summary>
    /// This exception indicates, that the operation failed.
    /// </summary>
    [Serializable]
    public class OperationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OperationException" /> class.
        /// </summary>
        public OperationException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OperationException" /> class with a specified 
        /// error message.
        /// </summary>
        /// <param name="message">The message that describes the error. </param>
        public OperationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OperationException" /> class with a specified 
        /// error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the 
        /// innerException parameter is not null, the current exception is raised in a catch block that 
        /// handles the inner exception.</param>
        public OperationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OperationException" /> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> that holds the serialized object data about 
        /// the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext" /> that contains contextual information about 
        /// the source or destination.</param>
        protected OperationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
    #endregion
}
