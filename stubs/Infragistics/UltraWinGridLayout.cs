// Stand-in for Infragistics.Win.UltraWinGrid (Infragistics Windows Forms): the grid's layout objects (bands,
// columns, groups, headers, overrides) and enums that the add-in's track item form sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>Sort direction of a column; the grid sorts each band's rows by it.</summary>
    public enum SortIndicator { None, Ascending }

    /// <summary>Whether cells can be edited.</summary>
    public enum Activation { NoEdit }

    /// <summary>What clicking a cell selects.</summary>
    public enum CellClickAction { CellSelect, RowSelect }

    /// <summary>What clicking a header does.</summary>
    public enum HeaderClickAction { SortMulti }

    /// <summary>Which data error information is shown.</summary>
    public enum SupportDataErrorInfo { RowsAndCells }

    /// <summary>Line style of the connectors between parent and child rows.</summary>
    public enum RowConnectorStyle { Dotted }

    /// <summary>How far the grid scrolls.</summary>
    public enum ScrollBounds { ScrollToLastItem }

    /// <summary>When scrolling redraws.</summary>
    public enum ScrollStyle { Immediate }

    /// <summary>Where Tab moves from the last cell.</summary>
    public enum TabNavigation { NextControlOnLastCell }

    /// <summary>How bands are laid out.</summary>
    public enum ViewStyleBand { OutlookGroupBy }

    /// <summary>Items of a grid collection, in order.</summary>
    public class GridCollection<T> : IEnumerable<T>
    {
        internal List<T> Items { get; } = new List<T>();
        public int Count { get { return Items.Count; } }
        public T this[int index] { get { return Items[index]; } }
        public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The bands of a bound grid, parent band first.</summary>
    public class BandsCollection : GridCollection<UltraGridBand> { }

    /// <summary>The rows of one band under one parent.</summary>
    public class RowsCollection : GridCollection<UltraGridRow> { }

    /// <summary>The columns of a band.</summary>
    public class ColumnsCollection : GridCollection<UltraGridColumn>
    {
        public void AddRange(object[] columns) { Items.AddRange(columns.Cast<UltraGridColumn>()); }
    }

    /// <summary>The column groups of a band; the first group's caption heads the band's rows.</summary>
    public class GroupsCollection : GridCollection<UltraGridGroup>
    {
        public void AddRange(UltraGridGroup[] groups) { Items.AddRange(groups); }
    }

    /// <summary>A column or group header; the caption defaults to the owner's key.</summary>
    public class HeaderBase
    {
        private readonly Func<string> mKey;
        private string mCaption;

        internal HeaderBase(Func<string> key) { mKey = key; }

        public string Caption
        {
            get { return mCaption ?? mKey(); }
            set { mCaption = value; }
        }

        /// <summary>Display order of a column within its band.</summary>
        public int VisiblePosition { get; set; }
        public Appearance Appearance { get; set; }
    }

    /// <summary>Row-layout settings of a group; kept.</summary>
    public class RowLayoutGroupInfo
    {
        public int LabelSpan { get; set; }
    }

    /// <summary>The group-by box above the grid; kept, there is none.</summary>
    public class GroupByBox
    {
        public bool Hidden { get; set; }
    }

    /// <summary>Defaults for the bands, rows, cells and headers they apply to; kept (the grid is read-only).</summary>
    public class UltraGridOverride
    {
        public Appearance ActiveCellColumnHeaderAppearance { get; set; }
        public Appearance ActiveCellRowSelectorAppearance { get; set; }
        public DefaultableBoolean AllowDelete { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public UIElementBorderStyle BorderStyleHeader { get; set; }
        public Appearance CardAreaAppearance { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public Appearance HeaderAppearance { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public Appearance HotTrackHeaderAppearance { get; set; }
        public Appearance HotTrackRowSelectorAppearance { get; set; }
        public Appearance RowAppearance { get; set; }
        public Appearance RowSelectorAppearance { get; set; }
        public Appearance SelectedRowAppearance { get; set; }
        public SupportDataErrorInfo SupportDataErrorInfo { get; set; }
    }

    /// <summary>A column of a band, matched by key to the data column of the same name.</summary>
    public class UltraGridColumn
    {
        public UltraGridColumn(string key)
        {
            Key = key;
            Header = new HeaderBase(() => Key);
        }

        public UltraGridColumn(string key, int index)
            : this(key)
        {
        }

        /// <summary>The Designer's form; only the key and the visible position are used.</summary>
        public UltraGridColumn(string key, int index, object unused1, int groupId, int visiblePosition, int unused2)
            : this(key)
        {
            Header.VisiblePosition = visiblePosition;
        }

        /// <summary>The Designer's form for a sorted column.</summary>
        public UltraGridColumn(string key, int index, object unused1, int groupId, int visiblePosition, int unused2,
            int unused3, SortIndicator sortIndicator, bool unused4)
            : this(key, index, unused1, groupId, visiblePosition, unused2)
        {
            SortIndicator = sortIndicator;
        }

        public string Key { get; }
        public HeaderBase Header { get; }
        /// <summary>A hidden column is not shown.</summary>
        public bool Hidden { get; set; }
        public int Width { get; set; }
        public Activation CellActivation { get; set; }
        public Appearance CellAppearance { get; set; }
        public CellClickAction CellClickAction { get; set; }
        internal SortIndicator SortIndicator { get; set; }
    }

    /// <summary>A named group of a band's columns; its header caption heads the band's rows.</summary>
    public class UltraGridGroup
    {
        public UltraGridGroup(string key, int id)
        {
            Key = key;
            Header = new HeaderBase(() => Key);
        }

        public string Key { get; set; }
        public HeaderBase Header { get; }
        public RowLayoutGroupInfo RowLayoutGroupInfo { get; } = new RowLayoutGroupInfo();
    }

    /// <summary>One level of the hierarchy: the rows of one table (band 0) or of one relation.</summary>
    public class UltraGridBand
    {
        public UltraGridBand(string key, int parentIndex)
        {
            Key = key;
        }

        public string Key { get; }
        public ColumnsCollection Columns { get; internal set; } = new ColumnsCollection();
        public GroupsCollection Groups { get; } = new GroupsCollection();
        public UltraGridOverride Override { get; } = new UltraGridOverride();

        /// <summary>The columns shown, in visible-position order.</summary>
        internal IEnumerable<UltraGridColumn> VisibleColumns
        {
            get { return Columns.Where(c => !c.Hidden).OrderBy(c => c.Header.VisiblePosition); }
        }

        /// <summary>The text heading this band's rows: its group captions, else its key.</summary>
        internal string Caption
        {
            get { return Groups.Count > 0 ? string.Join(" / ", Groups.Select(g => g.Header.Caption)) : Key; }
        }
    }

    /// <summary>The grid's layout: the bound bands, the Designer's band definitions and display settings.</summary>
    public class UltraGridLayout
    {
        public Appearance Appearance { get; set; }
        /// <summary>The Designer's band definitions; binding applies them to the bands with the same keys.</summary>
        public List<UltraGridBand> BandsSerializer { get; } = new List<UltraGridBand>();
        /// <summary>The bands of the bound data source.</summary>
        public BandsCollection Bands { get; internal set; } = new BandsCollection();
        public DefaultableBoolean CaptionVisible { get; set; }
        public GroupByBox GroupByBox { get; } = new GroupByBox();
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public Color RowConnectorColor { get; set; }
        public RowConnectorStyle RowConnectorStyle { get; set; }
        public ScrollBarLook ScrollBarLook { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public TabNavigation TabNavigation { get; set; }
        public ViewStyleBand ViewStyleBand { get; set; }
    }

    /// <summary>Arguments of <see cref="UltraGrid.InitializeLayout"/>.</summary>
    public class InitializeLayoutEventArgs : EventArgs
    {
        internal InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; }
        public UltraGridLayout Layout { get; }
    }

    /// <summary>Handles <see cref="UltraGrid.InitializeLayout"/>.</summary>
    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
}
