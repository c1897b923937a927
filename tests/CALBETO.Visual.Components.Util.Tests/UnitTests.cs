using System;
using CALBETO.Visual.Components.Localization.Properties;
using CALBETO.Visual.Components.Util;
using Xunit;

namespace CALBETO.Visual.Components.Util.Tests
{
    public class UnitTests
    {
        [Fact]
        public void ScaleConvertsLengthsAreasAndVolumes()
        {
            Assert.Equal(0.3048, Unit.Scale(EUnit.foot), 12);
            Assert.Equal(0.18580608, 2 * Unit.Scale(EUnit.foot2), 12);
            Assert.Equal(27.0, Unit.Scale(EUnit.yard3) / Unit.Scale(EUnit.foot3), 9);
            Assert.Equal(0.0001, Unit.Scale("cm2"), 12);
            Exception e = Assert.Throws<Exception>(() => Unit.Scale("xyz"));
            Assert.Equal(string.Format(Resources.Components_TXT_ConversionOfUnitFailed, "xyz"), e.Message);
        }
    }
}
