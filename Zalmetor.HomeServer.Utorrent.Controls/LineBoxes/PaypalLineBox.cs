using Microsoft.HomeServer.Controls;
using Zalmetor.HomeServer.Utorrent.Controls.Helpers;

namespace Zalmetor.HomeServer.Utorrent.Controls.LineBoxes
{
    /// <summary>
    /// A splitter that is rendered as a horizontal or a vertical line for 
    /// <see cref="T:Microsoft.HomeServer.Controls.RestContent"/>.
    /// </summary>
    /// <seealso cref="T:Microsoft.HomeServer.Controls.LineBox"/>
    /// <seealso cref="T:Microsoft.HomeServer.Controls.RestContent"/>
    internal class PaypalLineBox : LineBox
    {
        /// <summary>
        /// Creates a new instance of <see cref="T:Zalmetor.HomeServer.Utorrent.Controls.LineBoxes.PaypalLineBox"/> 
        /// class with a default title.
        /// </summary>        
        public PaypalLineBox()
            : this(Zalmetor.HomeServer.Utorrent.Controls.Text.SettingsPaypalTitle)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="T:Zalmetor.HomeServer.Utorrent.Controls.LineBoxes.PaypalLineBox"/> 
        /// class with the specified title.
        /// </summary>        
        /// <param name="title">The title of this line control</param>
        public PaypalLineBox(string title)
            : base(title)
        {
        }                
    }
}
