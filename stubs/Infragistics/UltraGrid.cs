// Stand-in for Infragistics.Win.UltraWinGrid (Infragistics Windows Forms): the hierarchical, read-only data grid,
// rebuilt on a Windows Forms TreeView (one node per row, its child rows beneath it, band by band).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>A row of the grid: one data row of its band, with the rows related to it in the child bands.</summary>
    public class UltraGridRow
    {
        internal UltraGridRow(UltraGridBand band, DataRow dataRow)
        {
            Band = band;
            DataRow = dataRow;
        }

        internal UltraGridBand Band { get; }
        internal DataRow DataRow { get; }
        /// <summary>The related rows of all child bands, band by band.</summary>
        internal List<UltraGridRow> ChildRows { get; } = new List<UltraGridRow>();
        /// <summary>The node showing this row; its text is the row's visible cells as "caption: value".</summary>
        internal TreeNode Node { get; set; }

        /// <summary>Expands this row and all its descendants.</summary>
        public void ExpandAll()
        {
            Node?.Expand();
            foreach (UltraGridRow child in ChildRows)
            {
                child.ExpandAll();
            }
        }
    }

    /// <summary>
    /// A read-only hierarchical grid. Setting <see cref="DataSource"/> (a DataSet, whose first table is band 0, or a
    /// DataTable) makes one band per table reached through child relations (band 0 keyed by its table name, each child
    /// band by its relation name), applies the Designer's band definitions of the same keys, raises <see cref="InitializeLayout"/>, then shows each
    /// band's caption and rows; a row's child rows are hidden until it is expanded.
    /// </summary>
    public class UltraGrid : Control, ISupportInitialize
    {
        private readonly TreeView mView = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly Dictionary<UltraGridBand, List<KeyValuePair<DataRelation, UltraGridBand>>> mChildBands =
            new Dictionary<UltraGridBand, List<KeyValuePair<DataRelation, UltraGridBand>>>();
        private object mDataSource;

        public UltraGrid()
        {
            Controls.Add(mView);
        }

        public event InitializeLayoutEventHandler InitializeLayout;

        public UltraGridLayout DisplayLayout { get; } = new UltraGridLayout();

        /// <summary>The rows of band 0.</summary>
        public RowsCollection Rows { get; private set; } = new RowsCollection();

        public object DataSource
        {
            get { return mDataSource; }
            set
            {
                mDataSource = value;
                DataSet dataSet = value as DataSet;
                DataTable table = value as DataTable ?? (dataSet != null && dataSet.Tables.Count > 0 ? dataSet.Tables[0] : null);
                mChildBands.Clear();
                DisplayLayout.Bands = new BandsCollection();
                Rows = new RowsCollection();
                if (table != null)
                {
                    UltraGridBand band = AddBand(table.TableName, table);
                    Rows.Items.AddRange(CreateRows(band, table.Rows.Cast<DataRow>()));
                }
                InitializeLayout?.Invoke(this, new InitializeLayoutEventArgs(DisplayLayout));
                ShowRows();
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        private UltraGridBand AddBand(string key, DataTable table)
        {
            UltraGridBand band = DisplayLayout.BandsSerializer.FirstOrDefault(b => b.Key == key) ?? new UltraGridBand(key, 0);
            ColumnsCollection columns = new ColumnsCollection();
            foreach (DataColumn dataColumn in table.Columns)
            {
                UltraGridColumn column = band.Columns.FirstOrDefault(c => c.Key == dataColumn.ColumnName);
                if (column == null)
                {
                    column = new UltraGridColumn(dataColumn.ColumnName);
                    column.Header.VisiblePosition = dataColumn.Ordinal;
                }
                columns.Items.Add(column);
            }
            band.Columns = columns;
            DisplayLayout.Bands.Items.Add(band);
            mChildBands[band] = table.ChildRelations.Cast<DataRelation>()
                .Select(r => new KeyValuePair<DataRelation, UltraGridBand>(r, AddBand(r.RelationName, r.ChildTable))).ToList();
            return band;
        }

        private List<UltraGridRow> CreateRows(UltraGridBand band, IEnumerable<DataRow> dataRows)
        {
            UltraGridColumn sortColumn = band.Columns.FirstOrDefault(c => c.SortIndicator == SortIndicator.Ascending);
            if (sortColumn != null)
            {
                dataRows = dataRows.OrderBy(r => r.IsNull(sortColumn.Key) ? null : r[sortColumn.Key]);
            }
            List<UltraGridRow> rows = new List<UltraGridRow>();
            foreach (DataRow dataRow in dataRows)
            {
                UltraGridRow row = new UltraGridRow(band, dataRow);
                foreach (KeyValuePair<DataRelation, UltraGridBand> child in mChildBands[band])
                {
                    row.ChildRows.AddRange(CreateRows(child.Value, dataRow.GetChildRows(child.Key)));
                }
                rows.Add(row);
            }
            return rows;
        }

        private void ShowRows()
        {
            mView.BeginUpdate();
            mView.Nodes.Clear();
            if (DisplayLayout.Appearance != null && !DisplayLayout.Appearance.BackColor.IsEmpty)
            {
                mView.BackColor = DisplayLayout.Appearance.BackColor;
            }
            if (!DisplayLayout.RowConnectorColor.IsEmpty)
            {
                mView.LineColor = DisplayLayout.RowConnectorColor;
            }
            if (DisplayLayout.Bands.Count > 0)
            {
                AddNodes(mView.Nodes, DisplayLayout.Bands[0], Rows);
            }
            mView.EndUpdate();
        }

        /// <summary>Adds a band caption node with one node per row beneath it, and each row's child bands beneath the row.</summary>
        private static void AddNodes(TreeNodeCollection nodes, UltraGridBand band, IEnumerable<UltraGridRow> rows)
        {
            TreeNode bandNode = nodes.Add(band.Caption);
            foreach (UltraGridRow row in rows)
            {
                row.Node = bandNode.Nodes.Add(string.Join("   ", band.VisibleColumns.Select(c => c.Header.Caption + ": " + CellText(row.DataRow[c.Key]))));
                foreach (IGrouping<UltraGridBand, UltraGridRow> childRows in row.ChildRows.GroupBy(r => r.Band))
                {
                    AddNodes(row.Node.Nodes, childRows.Key, childRows);
                }
            }
            bandNode.Expand();
        }

        private static string CellText(object value)
        {
            return value is DateTime date && date.TimeOfDay == TimeSpan.Zero ? date.ToShortDateString() : Convert.ToString(value);
        }
    }
}
