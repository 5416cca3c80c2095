/*
 * Checks that replacing one colour in a state control's colour collection calls its change hook
 * exactly once.
 */
using System.Drawing;
using com.selraren.callIndicator.obsolete;
using Xunit;

namespace callIndicator.Tests
{
    /// <summary>
    /// The state control is told of every change of its colours.
    /// </summary>
    public class StateControlTests
    {
        private class ColorCountingControl : StateBaseControl
        {
            public int ColorChanges;

            protected override void OnColorCollectionChanged()
            {
                ++ColorChanges;
            }
        }

        [Fact]
        public void ReplacingAColorUpdatesTheControl()
        {
            ColorCountingControl control = new ColorCountingControl();
            // The count is read after construction, so only the replacement is measured.
            int colorChanges = control.ColorChanges;

            control.StateColors[1] = Color.Blue;

            Assert.Equal(colorChanges + 1, control.ColorChanges);
        }
    }
}
