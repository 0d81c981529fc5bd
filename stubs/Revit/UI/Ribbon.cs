// Stand-in for Revit 2013's API (Autodesk.Revit.UI): ribbon panels and push buttons; a panel keeps only its name.
namespace Autodesk.Revit.UI
{
    /// <summary>A ribbon panel holding buttons.</summary>
    public class RibbonPanel
    {
        internal RibbonPanel(string name)
        {
            Name = name;
        }

        /// <summary>The panel's name.</summary>
        public string Name { get; private set; }

        /// <summary>Adds a button made from the data and returns it.</summary>
        public PushButton AddItem(PushButtonData itemData)
        {
            return new PushButton();
        }
    }

    /// <summary>What a push button is made from: name, caption, assembly and command class.</summary>
    public class PushButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
        {
        }

        public string AvailabilityClassName { get; set; }
    }

    /// <summary>A push button on a ribbon panel.</summary>
    public class PushButton
    {
        internal PushButton()
        {
        }

        public string ToolTip { get; set; }
        public object LargeImage { get; set; }
        public object Image { get; set; }
    }
}
