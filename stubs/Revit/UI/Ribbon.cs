// Stand-in for Revit 2013's API (Autodesk.Revit.UI): ribbon panels and push buttons; they only keep what they are given.
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    /// <summary>A ribbon panel holding buttons.</summary>
    public class RibbonPanel
    {
        internal RibbonPanel(string name)
        {
            Name = name;
            Items = new List<PushButton>();
        }

        /// <summary>The panel's name.</summary>
        public string Name { get; private set; }

        internal List<PushButton> Items { get; private set; }

        /// <summary>Adds a button made from the data and returns it.</summary>
        public PushButton AddItem(PushButtonData itemData)
        {
            PushButton button = new PushButton(itemData);
            Items.Add(button);
            return button;
        }
    }

    /// <summary>What a push button is made from: name, caption, assembly and command class.</summary>
    public class PushButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
        {
            Name = name;
            Text = text;
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string Name { get; private set; }
        public string Text { get; private set; }
        public string AssemblyName { get; private set; }
        public string ClassName { get; private set; }
        public string AvailabilityClassName { get; set; }
    }

    /// <summary>A push button on a ribbon panel.</summary>
    public class PushButton
    {
        internal PushButton(PushButtonData data)
        {
            Data = data;
        }

        internal PushButtonData Data { get; private set; }
        public string ToolTip { get; set; }
        public object LargeImage { get; set; }
        public object Image { get; set; }
    }
}
