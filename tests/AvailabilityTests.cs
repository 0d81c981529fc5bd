/*
 * Checks which host states let the add-in's commands run: an open project model enables them,
 * while a family model or an application with no document open disables them.
 */
using Autodesk.Revit.UI;
using LorviVia.BIMReview.Revit2013Addin;
using Xunit;

namespace BIMReview.Tests
{
    public class AvailabilityTests
    {
        [Fact]
        public void CommandsAreAvailableOnlyForAnOpenProjectDocument()
        {
            LorviViaCommandAvailability availability = new LorviViaCommandAvailability();

            Assert.True(availability.IsCommandAvailable(Sample.Open(), null));
            Assert.False(availability.IsCommandAvailable(Sample.Open("FamilyModel.xml"), null));
            // A UIApplication built with a null document is the host with nothing open.
            Assert.False(availability.IsCommandAvailable(new UIApplication(new Autodesk.Revit.ApplicationServices.Application(), null), null));
        }
    }
}
