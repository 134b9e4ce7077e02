/*
 * Runs helpers of ZENLEREX.Win.Common directly, with no server or message loop: request building,
 * control and tree lookups, name-value lists, parent codes and bracket-name splitting.
 */
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Tests
{
    public class CommonTests
    {
        [Fact]
        public void CreatInDataSet_BuildsTheRequestTableInBothForms()
        {
            // sHostName is static, so this value stays set for later callers in the same process.
            StaticVariable.sHostName = "pc1";
            // The code is expected back trimmed, and this one-argument form gives an unpaged
            // request.
            DataRow plain = new AccessDataSet().CreatInDataSet(" Help_QueryOneOperation ").Tables["InOperation"].Rows[0];
            Assert.Equal("Help_QueryOneOperation", plain["ObjectCode"]);
            Assert.Equal("False", plain["PaginationOperation"]);
            Assert.Equal("pc1", plain["HostName"]);

            DataRow paged = new AccessDataSet().CreatInDataSet("Grid_ConditionQueryOperation", 2, 20, true).Tables["InOperation"].Rows[0];
            Assert.Equal("True", paged["PaginationOperation"]);
            Assert.Equal("2", paged["Page"]);
            Assert.Equal("20", paged["Rows"]);
            Assert.Equal("True", paged["Execute"]);
        }

        [Fact]
        public void FindControl_And_TreeCallRecursive_SearchNestedChildren()
        {
            Form f = new Form();
            GroupBox g = new GroupBox();
            TextBox t = new TextBox { Name = "txtCode" };
            g.Controls.Add(t);
            f.Controls.Add(g);
            // The leading space is trimmed and the search goes down through the GroupBox; an
            // unknown name gives null.
            Assert.Same(t, CommonFunction.FindControl(f, " txtCode"));
            Assert.Null(CommonFunction.FindControl(f, "missing"));

            TreeView tv = new TreeView();
            TreeNode leaf = new TreeNode("leaf") { Tag = "002" };
            tv.Nodes.Add(new TreeNode("root", new[] { new TreeNode("a") { Tag = "001" }, leaf }));
            // Nodes are matched by Tag at any depth.
            Assert.Same(leaf, CommonFunction.TreeCallRecursive(tv, "002"));
            Assert.Null(CommonFunction.TreeCallRecursive(tv, "009"));
        }

        [Fact]
        public void GetStringNameValue_ReadsNameValueLists()
        {
            Assert.Equal("2", CommonFunction.GetStringNameValue("b", "a=1;b=2"));
            // A missing name gives "", not null; with ',' as separator the list alternates name
            // and value.
            Assert.Equal("", CommonFunction.GetStringNameValue("c", "a=1;b=2"));
            Assert.Equal("是", CommonFunction.GetStringNameValue("1", "1,是,0,否", ','));
        }

        [Fact]
        public void GetParentCode_FollowsTheCodeScheme()
        {
            string parent, err; int level;
            // A five-character code gives its three-character prefix "010" at level 3; the
            // four-character code below is refused.
            Assert.True(new CommonFunction().GetParentCode("01020", "212", out parent, out level, out err));
            Assert.Equal("010", parent);
            Assert.Equal(3, level);
            Assert.False(new CommonFunction().GetParentCode("0102", "212", out parent, out level, out err));
            Assert.Equal("编码不符合编码规则！", err);
        }

        [Fact]
        public void DecomposeObjectName_PeelsBracketGroupsFromTheEnd()
        {
            Hashtable ht = new DecomposeObjectName().Execute("a[x].[y]");
            // Groups are keyed from the end, "y" as 0; the leading "a" is not among them.
            Assert.Equal(2, ht.Count);
            Assert.Equal("y", ht[0]);
            Assert.Equal("x", ht[1]);
        }
    }
}
