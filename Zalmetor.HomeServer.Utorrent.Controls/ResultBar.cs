using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.HomeServer.Controls;

namespace Zalmetor.HomeServer.Utorrent.Controls
{
    /// <summary>
    /// Fancy progress bar for showing a state of a executed command
    /// </summary>
    internal class ResultBar : FilledBar
    {
        /// <summary>
        /// The bar is always filled to 100 percent; only the fill color shows the result.
        /// </summary>
        internal enum ResultState
        {
            Success,
            Failure
        }

        private ResultState _state;
        /// <summary>
        /// These defaults match the DefaultValue attributes, so the designer does not store
        /// unchanged colors.
        /// </summary>
        private Color _clrSuccess = Color.FromKnownColor(KnownColor.Lime);
        private Color _clrFailure = Color.FromKnownColor(KnownColor.Red);

        #region Hide Inherited Properties
        /// <summary>
        /// Get or set the color used to fill the bar
        /// </summary>
        /// <value>The color used to fill the bar</value>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Color FillColor                
        {
            get
            {
                return base.FillColor;
            }
            set
            {
                // A color set here lasts only until State, SuccessColor or FailureColor changes,
                // which reapplies the state color.
                base.FillColor = value;
            }
        }

        /// <summary>
        /// Get or set the percentage indicator of the FilledBar.
        /// A value from 0 to 100.
        /// </summary>
        /// <value>A value from 0 to 100</value>
        /// <remarks>
        /// The Percentage property on FilledBar is set to <c>100</c>
        /// and this value cannot be modified.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new int Percentage
        {
            get
            {
                return base.Percentage;
            }
            // Assignments are ignored so the bar stays at the 100 set in the constructor.
            set
            {
                //ignore
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Get or set the state of the command
        /// </summary>
        [DefaultValue(typeof(ResultState), "Success")]
        public ResultState State
        {
            get
            {
                return _state;
            }
            set
            {
                // The bar is recolored even when the state is unchanged.
                _state = value;
                this.UpdateState();
            }
        }

        /// <summary>
        /// Get or set the color indicating a successful command state
        /// </summary>
        [DefaultValue(typeof(Color), "Lime")]        
        public Color SuccessColor
        {
            get
            {
                return _clrSuccess;
            }
            set
            {
                _clrSuccess = value;
                this.UpdateState();
            }
        }

        /// <summary>
        /// Get or set the color indicating a failed command state
        /// </summary>
        [DefaultValue(typeof(Color), "Red")]
        public Color FailureColor
        {
            get
            {
                return _clrFailure;
            }
            set
            {
                _clrFailure = value;
                this.UpdateState();
            }
        }
        #endregion

        /// <summary>
        /// Creates a new instance
        /// </summary>
        public ResultBar()
        {
            // The base property is used because this class's Percentage setter discards its value.
            base.Percentage = 100;
            this.UpdateState();
        }

        private void UpdateState()
        {
            switch (_state)
            {
                case ResultState.Success:
                    base.FillColor = this.SuccessColor;
                    break;
                
                case ResultState.Failure:
                    base.FillColor = this.FailureColor;
                    break;

                // A value outside the enum leaves the current fill color.
                default:
                    break;
            }
        }
    }
}
