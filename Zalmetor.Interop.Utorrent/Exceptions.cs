namespace Zalmetor.Interop.Utorrent
{
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    #region Exceptions

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [DebuggerNonUserCode]
    internal class Exceptions
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Exceptions()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zalmetor.Interop.Utorrent.Exceptions", typeof(Exceptions).Assembly);
                    resourceMan = temp;
                }

                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }

            set
            {
                resourceCulture = value;
            }
        }

        internal static string JsonException
        {
            get
            {
                return ResourceManager.GetString("JsonException", resourceCulture);
            }
        }

        internal static string OperationFailed
        {
            get
            {
                return ResourceManager.GetString("OperationFailed", resourceCulture);
            }
        }
    }
    #endregion

    #region ReadOnlyLabelCollection

    /// <summary>
    /// Represents a read-only collection of <see cref="string" /> elements.
    /// </summary>
    public class ReadOnlyLabelCollection : System.Collections.ObjectModel.ReadOnlyCollection<string>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadOnlyLabelCollection" /> class that
        /// is a read-only wrapper around the specified list of labels.
        /// </summary>
        /// <param name="labels">A <see cref="IList{T}" /> to wrap.</param>
        public ReadOnlyLabelCollection(IList<string> labels)
            : base(labels)
        {
        }
    }
    #endregion
}
