/*
 * Drives the ZENLEREX.Win.UserControl input and grid controls inside real WinForms windows and
 * checks the values, formatting, totals and messages they produce. Host gives controls a shown
 * form. Modal catches windows opened by a blocking call and passes each one to a callback from a
 * timer tick. AllText gathers a window's text, Field reads a named field, and TypeKey feeds one
 * character through the protected OnKeyPress. The grid tests build style tables shaped like server
 * replies (GridStyles, ColumnStyles, BillGrid). The year and period defaults are compared against
 * StaticVariable session values that other tests also set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Consult;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Tests
{
    /// <summary>
    /// Every test that shows a form closes it in a finally block, so a failed assertion does not
    /// leave a window in Application.OpenForms where Modal would otherwise see it.
    /// </summary>
    public class UserControlTests
    {
        // A shown form to host controls (Visible, Load and data binding need one).
        static Form Host(params Control[] controls)
        {
            // The fixed 700x500 size at the screen origin leaves room for the largest control used
            // here, a 500x300 grid placed 30 pixels down.
            Form f = new Form { ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), Size = new Size(700, 500) };
            f.Controls.AddRange(controls);
            // Showing the form and then pumping messages once lets handle creation, Load and
            // layout run before the test reads or sets any control property.
            f.Show();
            Application.DoEvents();
            return f;
        }

        // Runs `trigger`, which opens a modal window; `onDialog` is given each new window as it opens.
        static void Modal(Action trigger, Action<Form> onDialog)
        {
            // Forms already open before the trigger are remembered, so only windows opened by the
            // trigger reach the callback.
            HashSet<Form> before = new HashSet<Form>();
            foreach (Form f in Application.OpenForms) before.Add(f);
            // A WinForms timer ticks on the UI thread through whatever message loop is running,
            // including the modal loop inside trigger, so the callback runs while trigger is still
            // blocked.
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                // Each tick hands over at most one new visible window and marks it as seen, so a
                // second dialog is picked up on a later tick and none is passed twice.
                foreach (Form f in Application.OpenForms)
                    if (!before.Contains(f) && f.Visible) { before.Add(f); onDialog(f); break; }
            };
            t.Start();
            // The timer is stopped even when trigger throws, so it cannot fire into later tests;
            // if no window ever opens, onDialog is simply never called.
            try { trigger(); } finally { t.Stop(); t.Dispose(); }
        }

        // Caption, child texts and string fields (Mono's message box paints its text itself).
        static string AllText(Control c)
        {
            // Builds the text depth first with '|' separators: for example, a box titled "Error"
            // holding one label "x" starts as "Error|x", followed by its string fields.
            string s = c.Text;
            foreach (Control x in c.Controls) s += "|" + AllText(x);
            // Walks from the runtime type up to, but not including, Control, taking only fields
            // declared on each level, so a null string field adds just "|".
            for (Type t = c.GetType(); t != null && t != typeof(Control); t = t.BaseType)
                foreach (FieldInfo fi in t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (fi.FieldType == typeof(string)) s += "|" + fi.GetValue(c);
            return s;
        }

        static T Field<T>(object o, string name)
        {
            // GetField returns null for an unknown name, so a misspelt name ends in a
            // NullReferenceException rather than a default value.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o);
        }

        static bool TypeKey(Control box, char c)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(c);
            // OnKeyPress is protected, so it is invoked through reflection to run the box's
            // KeyPress handlers without a real keyboard.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { e });
            // True means no handler set Handled, that is, the character would be accepted.
            return !e.Handled;
        }

        [Fact]
        public void MyInputText_FiltersTypedKeysByDataType()
        {
            MyInputText t = new MyInputText();
            TextBox box = t.myTextBox1.baseTextBox1;
            // The asserts expect DataType 0 to take letters but not the apostrophe, 1 digits only,
            // 2 to add '.', and 3 to take '-' but not '/'.
            t.DataType = 0;
            Assert.False(TypeKey(box, '\''));
            Assert.True(TypeKey(box, 'a'));
            t.DataType = 1;
            Assert.True(TypeKey(box, '7'));
            Assert.False(TypeKey(box, 'a'));
            Assert.False(TypeKey(box, '.'));
            t.DataType = 2;
            Assert.True(TypeKey(box, '.'));
            Assert.False(TypeKey(box, '-'));
            // With Positive cleared, the decimal type is expected to let the minus sign through as
            // well.
            t.Positive = false;
            Assert.True(TypeKey(box, '-'));
            t.DataType = 3;
            Assert.True(TypeKey(box, '-'));
            Assert.False(TypeKey(box, '/'));
        }

        [Fact]
        public void MyInputText_FormatsValuesAndAppliesLimits()
        {
            MyInputText t = new MyInputText();
            // Text assigned in code is expected to lose the apostrophe, just as typing it is
            // refused.
            t.TextBoxText = "O'Neil";
            Assert.Equal("ONeil", t.TextBoxText);

            t.DataType = 1;
            // Empty numeric input is expected to read back as "0" through Text.
            t.TextBoxText = "";
            Assert.Equal("0", t.Text);
            // With MaxLimit at 2 and MaxValue at 100, an entry of 150 is expected to come back as
            // 100.
            t.MaxLimit = 2; t.MaxValue = 100;
            t.TextBoxText = "150";
            Assert.Equal("100", t.TextBoxText);
            // Text that does not parse as a number is expected to read as "0".
            t.TextBoxText = "12x";
            Assert.Equal("0", t.Text);
            // With MaxLimit at 0 and IntLength at 10, a ten-digit integer is expected to pass
            // through unchanged.
            t.MaxLimit = 0; t.IntLength = 10;
            t.TextBoxText = "9876543210";
            Assert.Equal("9876543210", t.Text);

            // DecimalLength 2 pads 3.5 to "3.50".
            t.DataType = 2; t.DecimalLength = 2; t.MaxLimit = 0;
            t.TextBoxText = "3.5";
            Assert.Equal("3.50", t.TextBoxText);
            // With MinLimit at 1 and MinValue at 1, 0.5 is below the minimum, so the inner box is
            // expected to be left empty.
            t.MinLimit = 1; t.MinValue = 1;
            t.TextBoxText = "0.5";
            Assert.Equal("", t.myTextBox1.baseTextBox1.Text);
            // With ReturnNull set, that empty value is expected to read as the string "null"
            // instead of "0".
            t.ReturnNull = true;
            Assert.Equal("null", t.Text);

            t.DataType = 3;
            // Dates are expected to be padded to yyyy-MM-dd, and a date as early as 1700-01-01 is
            // expected to become "null".
            t.TextBoxText = "2024-2-5";
            Assert.Equal("2024-02-05", t.TextBoxText);
            t.TextBoxText = "1700-01-01";
            Assert.Equal("null", t.TextBoxText);

            t.DataType = 2; t.MinLimit = 0; t.ReturnNull = false; t.ZeroClear = false; t.IntLength = 7; t.ShowKilobit = true;
            t.TextBoxText = "1234567.5";
            // The expected text is built with N2 under the current culture, so the group and
            // decimal separators match whichever culture runs the test.
            Assert.Equal(1234567.5m.ToString("N2"), t.myTextBox1.baseTextBox1.Text);
            t.TextBoxText = "0";
            // The GotFocus handler is called directly with a null sender; with ZeroClear off, a
            // zero is expected to stay visible as "0".
            t.myTextBox1.baseTextBox1.MyTextBox_GotFocus(null, EventArgs.Empty);
            Assert.Equal("0", t.myTextBox1.baseTextBox1.Text);
        }

        [Fact]
        public void MyInputText_ShowsRequiredMarkerWhenEditable()
        {
            MyInputText t = new MyInputText { NotAllowEmpty = true };
            Form f = Host(t);
            try
            {
                // Until ReadOnly is cleared, the required marker is expected to stay hidden even
                // though NotAllowEmpty is set.
                Assert.False(t.label1.Visible);
                t.ReadOnly = false;
                Assert.True(t.label1.Visible);
                // With StateAdd set, OperationState 1 is expected to make the control read-only
                // again and disable its help button.
                t.StateAdd = true;
                t.OperationState = 1;
                Assert.True(t.ReadOnly);
                Assert.False(t.Help_Button.Enabled);
            }
            finally { f.Close(); }
        }

        [Fact]
        public void MyInputText_F2OnDateFieldOpensDatePicker()
        {
            MyInputText t = new MyInputText { DataType = 3, HelpButton = true };
            Form f = Host(t);
            try
            {
                // The text is set before F2 so the picker's starting date can be checked against
                // it.
                t.TextBoxText = "2023-07-14";
                string title = null;
                // OnKeyDown is invoked through reflection on the inner box, which blocks while the
                // DateForm is shown; the callback checks the date, picks a new one and clicks the
                // private OkButton to close it.
                Modal(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(t.myTextBox1.baseTextBox1, new object[] { new KeyEventArgs(Keys.F2) }),
                    d =>
                    {
                        title = d.Text;
                        DateForm df = (DateForm)d;
                        Assert.Equal(new DateTime(2023, 7, 14), df.SelectionDate.Date);
                        df.SelectionDate = new DateTime(2023, 7, 20);
                        Field<Button>(df, "OkButton").PerformClick();
                    });
                Assert.Equal("日期", title);
                Assert.Equal("2023-07-20", t.TextBoxText);
            }
            finally { f.Close(); }
        }

        [Fact]
        public void InputComboBox_SetsAndGetsValueByCode()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Name"); dt.Columns.Add("Value");
            // The "是"/"1" row is the target of the boolean mapping checked below.
            dt.Rows.Add("人民币", "RMB"); dt.Rows.Add("美元", "USD"); dt.Rows.Add("是", "1");
            InputComboBox c = new InputComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            Form f = Host(c);
            try
            {
                // The data source is bound after Host so the control has a binding context, and
                // DisplayMember and ValueMember are set after it.
                c.DataSource = new DataView(dt);
                c.DisplayMember = "Name";
                c.ValueMember = "Value";
                c.Value = "USD";
                Assert.Equal("美元", c.Text);
                Assert.Equal("USD", c.Value);
                // Setting Value to "True" is expected to select the row whose code is "1".
                c.Value = "True";
                Assert.Equal("1", c.Value);
                c.DefaultValue = "RMB";
                c.ResumeDefaultValue();
                Assert.Equal("RMB", c.Value);
            }
            finally { f.Close(); }
        }

        [Fact]
        public void InputCheckBox_DefaultValueFalseInAnyCaseClearsTheBox()
        {
            InputCheckBox c = new InputCheckBox { DefaultValue = "1" };
            c.ResumeDefaultValue();
            Assert.True(c.Checked);
            // bool.FalseString is "False"; it is expected to clear the box just as "1" checks it.
            c.DefaultValue = bool.FalseString;
            c.ResumeDefaultValue();
            Assert.False(c.Checked);
        }

        [Fact]
        public void GroupRadioButton_ValueChecksTheMatchingRadioButton()
        {
            GroupRadioButton g = new GroupRadioButton { DefaultValue = "1" };
            MyRadioButton a = new MyRadioButton { value = "1", Text = "男", Location = new Point(8, 16) };
            MyRadioButton b = new MyRadioButton { value = "2", Text = "女", Location = new Point(80, 16) };
            g.Controls.Add(a); g.Controls.Add(b);
            Form f = Host(g);
            try
            {
                // Setting DefaultValue alone checks no button, so the value is expected to stay
                // empty until ResumeDefaultValue is called.
                Assert.Equal("", g.value);
                g.value = "2";
                Assert.True(b.Checked);
                Assert.Equal("2", g.value);
                // GetItemText is expected to return the Text of the checked button.
                Assert.Equal("女", g.GetItemText());
                g.ResumeDefaultValue();
                Assert.True(a.Checked);
                Assert.Equal("1", g.value);
            }
            finally { f.Close(); }
        }

        [Fact]
        public void HNumericUpDown_DefaultsToYearOrPeriodAndRoundsOnLeave()
        {
            // A maximum of 9999 leaves room for the year that the "0" default loads.
            HNumericUpDown n = new HNumericUpDown { Minimum = 0, Maximum = 9999 };
            // DefaultValue "0" is expected to load StaticVariable.KjYear and "1"
            // StaticVariable.Period, so the asserts compare against whatever session values are
            // current.
            n.DefaultValue = "0";
            n.ResumeDefaultValue();
            Assert.Equal(StaticVariable.KjYear, (int)n.Value);
            n.DefaultValue = "1";
            n.ResumeDefaultValue();
            Assert.Equal(StaticVariable.Period, (int)n.Value);
            n.DefaultValue = "";
            n.ResumeDefaultValue();
            Assert.Equal(0m, n.Value);
            // The Leave handler is private and is invoked through reflection with the control as
            // sender.
            MethodInfo leave = typeof(HNumericUpDown).GetMethod("HNumericUpDown_Leave", BindingFlags.NonPublic | BindingFlags.Instance);
            // Although DecimalPlaces is 1, leaving is expected to round to a whole number: 0.4
            // gives 0 and 12.6 gives 13.
            n.DecimalPlaces = 1;
            n.Value = 0.4m;
            leave.Invoke(n, new object[] { n, EventArgs.Empty });
            Assert.Equal(0m, n.Value);
            n.Value = 12.6m;
            leave.Invoke(n, new object[] { n, EventArgs.Empty });
            Assert.Equal(13m, n.Value);
        }

        [Fact]
        public void HPictureBox_ImageRoundTripsThroughBase64()
        {
            MemoryStream png = new MemoryStream();
            // A 7x5 PNG with one red pixel at (1,1) lets size and content be checked after the
            // round trip.
            using (Bitmap b = new Bitmap(7, 5)) { b.SetPixel(1, 1, Color.Red); b.Save(png, ImageFormat.Png); }
            HPictureBox p = new HPictureBox();
            // A box with no image is expected to report the string "null".
            Assert.Equal("null", p.DataValue);
            // The stream is a fresh copy of the PNG bytes, because the bitmap that wrote them has
            // been disposed.
            p.Image = Image.FromStream(new MemoryStream(png.ToArray()));
            string s = (string)p.DataValue;
            Assert.StartsWith("iVBORw0KGgo", s);   // Base64 of the PNG signature: the picture keeps its own format
            HPictureBox q = new HPictureBox();
            q.DataValue = s;
            Assert.Equal(new Size(7, 5), q.Image.Size);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)q.Image).GetPixel(1, 1).ToArgb());
            // Assigning "null" is expected to clear the image.
            q.DataValue = "null";
            Assert.Null(q.Image);
        }

        // Grid and column style tables shaped like the server's StylesInfo reply.
        static DataTable GridStyles()
        {
            DataTable g = new DataTable("QueryGrid");
            foreach (string c in new[] { "GridCode", "FixRows", "FixRowHeight", "DataRowHeight", "FrozenColmns", "DataTableName", "SumLabel" }) g.Columns.Add(c);
            // One fixed row, heights of 22 and 18, no frozen columns, data from the Goods table,
            // and the totals label placed in the Name column.
            g.Rows.Add("G01", "1", "22", "18", "0", "Goods", "Name");
            return g;
        }
        static DataTable ColumnStyles()
        {
            DataTable t = new DataTable("QueryGridList");
            foreach (string c in new[] { "ColumnID", "HeaderText1", "HeaderText2", "HeaderText3", "FieldsName", "DataType", "InputDeciLength", "ColumnSum", "ColumnSort" }) t.Columns.Add(c);
            t.Columns.Add("ColumnHidden", typeof(bool));
            t.Columns.Add("UserColumnHidden", typeof(bool));
            // UserColumnHidden is DBNull for every column, so no user choice is set yet; only Memo
            // is hidden by the style itself.
            t.Rows.Add("Code", "编码", "", "", "GoodsCode", "0", "0", "False", "0", false, DBNull.Value);
            t.Rows.Add("Name", "名称", "", "", "GoodsName", "0", "0", "False", "0", false, DBNull.Value);
            // Qty is decimal type 2 with two decimals, is summed, and has ColumnSort "2", which is
            // expected to produce "Qty DESC".
            t.Rows.Add("Qty", "数量", "", "", "Qty", "2", "2", "True", "2", false, DBNull.Value);
            t.Rows.Add("Memo", "备注", "", "", "Memo", "0", "0", "False", "0", true, DBNull.Value);
            return t;
        }
        static DataTable Goods()
        {
            DataTable d = new DataTable("Goods");
            d.Columns.Add("GoodsCode"); d.Columns.Add("GoodsName"); d.Columns.Add("Qty", typeof(decimal)); d.Columns.Add("Memo");
            // The zero quantity on the third row is used to check ZeroClear.
            d.Rows.Add("A01", "钢板", 5m, "x"); d.Rows.Add("B02", "螺丝", 12.5m, "y"); d.Rows.Add("C03", "Luomu", 0m, "z");
            return d;
        }

        [Fact]
        public void GridQuery_BuildsFromStylesFillsSortsTotalsAndHidesColumns()
        {
            GridQuery g = new GridQuery { StylesData = GridStyles(), StylesDataColmns = ColumnStyles(), Size = new Size(500, 300) };
            Form f = Host(g);
            try
            {
                g.StylesInitialize();
                // Five grid columns are expected for the four column style rows.
                Assert.Equal(5, g.Cols.Count);
                Assert.Equal("数量", g[0, "Qty"]);
                Assert.False(g.Cols["Memo"].Visible);
                Assert.Equal("Qty DESC", g.SortString);
                // The list form sorts the reply by SortString before filling the grid.
                DataTable sorted = Goods().Clone();
                // An empty filter with "Qty DESC" orders the rows 12.5, 5, 0, so the grid should
                // list 螺丝, 钢板, Luomu in rows 1 to 3 below the fixed row.
                foreach (DataRow r in Goods().Select("", g.SortString)) sorted.ImportRow(r);
                g.ZeroClear = true;
                g.DataInitialize(sorted);
                Assert.Equal(new[] { "螺丝", "钢板", "Luomu" }, new[] { g[1, "Name"], g[2, "Name"], g[3, "Name"] });
                // With ZeroClear set, the zero quantity is expected to show as an empty cell.
                Assert.Null(g[3, "Qty"]);
                Assert.Equal("合计", g[4, "Name"]);
                // The totals row follows the three data rows at row 4: 12.5 + 5 + 0 = 17.5.
                Assert.Equal(17.5m, decimal.Parse(g[4, "Qty"].ToString()));
                // The returned table is expected to use the FieldsName names, not the ColumnID
                // names.
                Assert.Equal("GoodsCode", g.GetGridDataSource().Columns[0].ColumnName);

                // A current cell is set before the third context menu item is clicked; that item
                // is expected to open a ColumnShowForm.
                g.Col = 1; g.Row = 1;
                Modal(() => g.ContextMenu.MenuItems[2].PerformClick(), d =>
                {
                    Assert.IsType<ColumnShowForm>(d);
                    C1.Win.C1FlexGrid.C1FlexGrid list = Field<C1.Win.C1FlexGrid.C1FlexGrid>(d, "flexGrid");
                    Assert.Equal(4, list.Rows.Count);
                    Assert.Equal("名称", list[2, 1]);
                    // Row 2 of the chooser holds the Name column; clearing its second cell and
                    // pressing OK is expected to hide Name.
                    list[2, 2] = false;
                    Field<Button>(d, "butOK").PerformClick();
                });
                Assert.False(g.Cols["Name"].Visible);
                Assert.True(g.Cols["Code"].Visible);
                // The choice is written back to the Name row of the column styles as
                // UserColumnHidden.
                Assert.Equal(true, g.StylesDataColmns.Rows[1]["UserColumnHidden"]);
            }
            finally { f.Close(); }
        }

        static GridInput BillGrid(string qtyHelp = "False")
        {
            GridInput g = new GridInput { Size = new Size(500, 260) };
            DataTable s = new DataTable("BillGrid");
            foreach (string c in new[] { "FixRowHeight", "DataRowHeight", "FixRows", "KeepDataRows", "FrozenColmns", "DataTableName", "SumLabel", "ShowSum", "ShowDelete", "ShowInsert", "ShowSelectionRow", "ShowErrMessage", "ShowFixedRowInput" }) s.Columns.Add(c);
            // KeepDataRows is 3, and sums, delete and insert are turned on for the bill grid.
            s.Rows.Add("22", "18", "1", "3", "0", "BillDetail", "GoodsName", "True", "True", "True", "False", "False", "False");
            DataTable c2 = new DataTable("BillGridList");
            foreach (string c in new[] { "ColumnId", "HeaderText1", "FieldsName", "DataType", "EditFlag", "ColumnSum", "ColumnSumOperation", "NotAllowEmptyType", "InputDeciLength", "HelpFlag" }) c2.Columns.Add(c);
            // GoodsName must not be empty; Qty is decimal with two decimals and is summed, and
            // qtyHelp sets its HelpFlag for the calculator test.
            c2.Rows.Add("GoodsName", "名称", "GoodsName", "0", "True", "False", "False", "True", "0", "False");
            c2.Rows.Add("Qty", "数量", "Qty", "2", "True", "True", "True", "False", "2", qtyHelp);
            g.StylesData = s;
            g.StylesDataColmns = c2;
            return g;
        }

        [Fact]
        public void GridInput_LoadsEditsTotalsAndValidatesRows()
        {
            GridInput g = BillGrid();
            Form f = Host(g);
            try
            {
                // GridInitialize builds the columns from the styles before any data is assigned.
                g.GridInitialize();
                DataTable d = new DataTable("BillDetail");
                d.Columns.Add("GoodsName"); d.Columns.Add("Qty");
                d.Rows.Add("钢板", "5"); d.Rows.Add("螺丝", "2.5");
                g.GridDataSource = d;
                Assert.Equal("钢板", g[1, "GoodsName"]);
                // 5 + 2.5 = 7.5, shown in row 0 of the separate Sum_FlexGrid.
                Assert.Equal(7.5m, decimal.Parse(g.GetSumColmnValue("Qty").ToString()));
                Assert.Equal("合计", g.Sum_FlexGrid[0, "GoodsName"]);
                Assert.True(g.Rows[3].AllowEditing);   // the blank input row after the data

                // Type a quantity on the blank row through the grid's editor, then move on.
                g.Row = 3; g.Col = 2;
                g.StartEditing();
                g.Editor.Text = "4.126";   // cut to the column's 2 decimals while typing
                // Moving to another row commits the edit, so the cell then holds 4.12 and the
                // total becomes 7.5 + 4.12 = 11.62.
                g.Row = 1;
                Assert.Equal(4.12m, decimal.Parse(g[3, "Qty"].ToString()));
                Assert.Equal(11.62m, decimal.Parse(g.GetSumColmnValue("Qty").ToString()));

                // The new row has no name, which the column requires.
                string msg = null;
                bool ok = true;
                // DataValidity shows its message in a modal box, so the text is read through
                // AllText and the box is closed so the call can return false.
                Modal(() => ok = g.DataValidity(), d2 => { msg = AllText(d2); d2.Close(); });
                Assert.False(ok);
                Assert.Contains("第(3)行,\"名称\"不能为空！", msg);
                g[3, "GoodsName"] = "螺母";
                Assert.True(g.DataValidity());
                // The table read back is expected to include the new row, last, as its third row.
                DataTable back = g.GridDataSource;
                Assert.Equal(3, back.Rows.Count);
                Assert.Equal("螺母", back.Rows[2]["GoodsName"]);
            }
            finally { f.Close(); }
        }

        [Fact]
        public void GridInput_F2OnDecimalHelpColumnTakesTheCalculatorResult()
        {
            GridInput g = BillGrid("True");
            Form f = Host(g);
            try
            {
                g.GridInitialize();
                g.Row = 1; g.Col = 2;
                // F2 on the Qty cell of row 1 is expected to open a calculator titled 计算器.
                Modal(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(g, new object[] { new KeyEventArgs(Keys.F2) }),
                    d =>
                    {
                        Assert.Equal("计算器", d.Text);
                        // Clicking 1, 2, *, 3 and 确定 computes 12 * 3 = 36, which is expected to
                        // land in the cell editor.
                        foreach (string k in new[] { "1", "2", "*", "3", "确定" })
                            foreach (Control c in d.Controls)
                                if (c is Button && c.Text == k) ((Button)c).PerformClick();
                    });
                Assert.Equal("36", g.Editor.Text);
                // Changing rows commits 36 to the cell and to the column total.
                g.Row = 2;
                Assert.Equal(36m, decimal.Parse(g[1, "Qty"].ToString()));
                Assert.Equal(36m, decimal.Parse(g.GetSumColmnValue("Qty").ToString()));
            }
            finally { f.Close(); }
        }

        [Fact]
        public void QuickLocateMyInputText_MovesGridToTheFirstMatchingRowAndF3FindsTheNext()
        {
            // The grid sits 30 pixels down so it does not overlap the locate box above it.
            GridQuery g = new GridQuery { StylesData = GridStyles(), StylesDataColmns = ColumnStyles(), Location = new Point(0, 30), Size = new Size(500, 300) };
            QuickLocateMyInputText q = new QuickLocateMyInputText { QueryColName = "Code", QueryType = QueryType.StartsWith, QueryColIndex = 2 };
            Form f = Host(q, g);
            try
            {
                g.StylesInitialize();
                DataTable d = Goods();
                // B07 is added as a second code starting with B: it lands in row 4, after A01, B02
                // and C03.
                d.Rows.Add("B07", "垫片", 1m, "");
                g.DataInitialize(d);
                q.QuickGrid = g;
                // A lowercase "b" is expected to match B02 in row 2, and QueryColIndex 2 sets the
                // current column.
                q.myTextBox1.baseTextBox1.Text = "b";
                Assert.Equal(2, g.Row);
                Assert.Equal(2, g.Col);
                // F3 is expected to skip C03 and move on to the next match, B07 in row 4.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(q.myTextBox1.baseTextBox1, new object[] { new KeyEventArgs(Keys.F3) });
                Assert.Equal(4, g.Row);
            }
            finally { f.Close(); }
        }
    }
}
