/*
 * A bill form for writing, viewing, forwarding and deleting mail messages, plus a list-view
 * comparer that sorts rows by the text of one column. Toolbar clicks are routed by each button's
 * Tag string to one operation method. The inherited OperationState (0 new, 1 modify, 2 browse)
 * decides through ToolState which buttons are usable. On load, the sEventFlag value set by the
 * opener chooses whether BrowseOperation fills the fields as a reply, a forward or a plain view,
 * and the fetched row is cached in QueryReturnTable so Reply and Forward can rebuild the fields
 * later without another query. Server work goes through named request datasets, and iMaxMsgID
 * carries the ID read on entering new mode into the next delete request.
 */
#region
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;
using System.Data;
using System.Reflection;
namespace ZENLEREX.Win.UserControl
{
    #region 事件委托声明

    #endregion
    /// <summary>
    /// 列表排序比较类
    /// </summary>
    class ListViewItemComparer : IComparer
    {
        /// <summary>
        /// Index of the subitem whose text is compared; 0 is the item's own text.
        /// </summary>
        private int col;

        /// <summary>
        /// The parameterless form sorts on the first column.
        /// </summary>
        public ListViewItemComparer()
        {
            col = 0;
        }

        public ListViewItemComparer(int column)
        {
            col = column;
        }

        /// <summary>
        /// Both arguments must be ListViewItem objects with at least col+1 subitems, or the cast or
        /// the index throws.
        /// </summary>
        public int Compare(object x, object y)
        {
            // Orders items by text through String.Compare, so numbers sort as text: "10" comes
            // before "9" because '1' sorts before '9'.
            return String.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text);


        }
    }
}
#endregion

namespace ZENLEREX.Win.UserControl
{
    /// <summary>
    /// TaskCenterEdit 的摘要说明。
    /// </summary>
    public class TaskCenterEdit : ZENLEREX.Win.Frm.FrmBill
    {
        #region 变量定义

        /// <summary>
        /// Toolbar buttons whose Tag strings drive toolBarBase_ButtonClick; toolBarButton1 to
        /// toolBarButton3 are separators and carry no Tag.
        /// </summary>
        private System.Windows.Forms.ToolBarButton AddButton;
        private System.Windows.Forms.ToolBarButton DelButton;
        private System.Windows.Forms.ToolBarButton toolBarButton1;
        private System.Windows.Forms.ToolBarButton HeadRowButton;
        private System.Windows.Forms.ToolBarButton TopRowButton;
        private System.Windows.Forms.ToolBarButton DownRowButton;
        private System.Windows.Forms.ToolBarButton EndRowButton;
        private System.Windows.Forms.ToolBarButton toolBarButton2;
        private System.Windows.Forms.ToolBarButton ExitButton;
        private System.Windows.Forms.ToolBarButton toolBarButton3;
        private System.Windows.Forms.ToolBarButton SysHelpButton;
        private System.Windows.Forms.ToolBarButton ReplyButton;

        /// <summary>
        /// Set by the opener before the form loads. "Reply", "Transmit" and "Browse" each select a
        /// branch in BrowseOperation, while "" with OperationState 0 means a fresh mail that only
        /// needs the sender address from GetMyEmail.
        /// </summary>
        public string sEventFlag = "";
        private System.Windows.Forms.ToolBarButton SendButton;
        private System.Windows.Forms.ToolBarButton TransmitButton;
        private System.Windows.Forms.ToolBarButton BillButton;
        /// <summary>
        /// Opens the recipient picker; ToolState enables it in new mode and disables it in browse
        /// mode.
        /// </summary>
        private XPButton ObjectButton;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        //查询数据集表结构
        private DataTable QueryReturnTable = null;
        /// <summary>
        /// Holds the ID read from the MsgID field when the form enters new mode. A nonzero value is
        /// added as an OldMsgID row to the next delete request and then reset to 0, so it is sent
        /// at most once.
        /// </summary>
        private int iMaxMsgID = 0;
        #endregion

        #region 构造函数

        /// <summary>
        /// Only builds the designer layout; loading data waits for the Load event, so sEventFlag
        /// and the inherited state can still be set between construction and showing.
        /// </summary>
        public TaskCenterEdit()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }
        #endregion
        #region Dispose

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not when the call
            // comes from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TaskCenterEdit));
            this.AddButton = new System.Windows.Forms.ToolBarButton();
            this.ReplyButton = new System.Windows.Forms.ToolBarButton();
            this.DelButton = new System.Windows.Forms.ToolBarButton();
            this.SendButton = new System.Windows.Forms.ToolBarButton();
            this.TransmitButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.HeadRowButton = new System.Windows.Forms.ToolBarButton();
            this.TopRowButton = new System.Windows.Forms.ToolBarButton();
            this.DownRowButton = new System.Windows.Forms.ToolBarButton();
            this.EndRowButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.ExitButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
            this.BillButton = new System.Windows.Forms.ToolBarButton();
            this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
            this.ObjectButton = new ZENLEREX.Win.UserControl.XPButton();
            this.SuspendLayout();
            // 
            // imageListBase
            // 
            this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
            // 
            // toolBarBase
            // 
            this.toolBarBase.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left));
            this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.AddButton,
            this.ReplyButton,
            this.TransmitButton,
            this.DelButton,
            this.SendButton,
            this.toolBarButton3,
            this.BillButton,
            this.toolBarButton1,
            this.HeadRowButton,
            this.TopRowButton,
            this.DownRowButton,
            this.EndRowButton,
            this.toolBarButton2,
            this.SysHelpButton,
            this.ExitButton});
            this.toolBarBase.ButtonSize = new System.Drawing.Size(27, 26);
            this.toolBarBase.Name = "toolBarBase";
            this.toolBarBase.Size = new System.Drawing.Size(582, 43);
            this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
            // 
            // AddButton
            // 
            this.AddButton.ImageIndex = 0;
            this.AddButton.Tag = "AddButton";
            this.AddButton.Text = "新建";
            this.AddButton.ToolTipText = "新建一封邮件";
            // 
            // ReplyButton
            // 
            this.ReplyButton.ImageIndex = 1;
            this.ReplyButton.Tag = "ReplyButton";
            this.ReplyButton.Text = "答复";
            this.ReplyButton.ToolTipText = "答复当前邮件";
            // 
            // DelButton
            // 
            this.DelButton.ImageIndex = 3;
            this.DelButton.Tag = "DelButton";
            this.DelButton.Text = "删除";
            this.DelButton.ToolTipText = "删除当前邮件";
            // 
            // SendButton
            // 
            this.SendButton.ImageIndex = 7;
            this.SendButton.Tag = "SendButton";
            this.SendButton.Text = "发送";
            this.SendButton.ToolTipText = "发送邮件";
            // 
            // TransmitButton
            // 
            this.TransmitButton.ImageIndex = 4;
            this.TransmitButton.Tag = "TransmitButton";
            this.TransmitButton.Text = "转发";
            this.TransmitButton.ToolTipText = "转发当前邮件";
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.Pushed = true;
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // HeadRowButton
            // 
            this.HeadRowButton.ImageIndex = 8;
            this.HeadRowButton.Tag = "HeadRowButton";
            this.HeadRowButton.Text = "首张";
            this.HeadRowButton.ToolTipText = "定位首张单据(Ctrl+Home)";
            // 
            // TopRowButton
            // 
            this.TopRowButton.ImageIndex = 9;
            this.TopRowButton.Tag = "TopRowButton";
            this.TopRowButton.Text = "上张";
            this.TopRowButton.ToolTipText = "定位上张单据(Ctrl+PageUp)";
            // 
            // DownRowButton
            // 
            this.DownRowButton.ImageIndex = 10;
            this.DownRowButton.Tag = "DownRowButton";
            this.DownRowButton.Text = "下张";
            this.DownRowButton.ToolTipText = "定位下张单据(Ctrl+PageDown)";
            // 
            // EndRowButton
            // 
            this.EndRowButton.ImageIndex = 11;
            this.EndRowButton.Tag = "EndRowButton";
            this.EndRowButton.Text = "末张";
            this.EndRowButton.ToolTipText = "定位末张单据(Ctrl+End)";
            // 
            // toolBarButton2
            // 
            this.toolBarButton2.Pushed = true;
            this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // ExitButton
            // 
            this.ExitButton.ImageIndex = 13;
            this.ExitButton.Tag = "ExitButton";
            this.ExitButton.Text = "退出";
            // 
            // toolBarButton3
            // 
            this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // BillButton
            // 
            this.BillButton.ImageIndex = 17;
            this.BillButton.Tag = "BillButton";
            this.BillButton.Text = "单据";
            this.BillButton.ToolTipText = "查看单据";
            // 
            // SysHelpButton
            // 
            this.SysHelpButton.ImageIndex = 12;
            this.SysHelpButton.Tag = "SysHelpButton";
            this.SysHelpButton.Text = "帮助";
            this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
            // 
            // ObjectButton
            // 
            this.ObjectButton.BtnShape = ZENLEREX.Win.UserControl.emunType.BtnShape.Rectangle;
            this.ObjectButton.BtnStyle = ZENLEREX.Win.UserControl.emunType.XPStyle.Default;
            this.ObjectButton.Location = new System.Drawing.Point(496, 49);
            this.ObjectButton.Name = "ObjectButton";
            this.ObjectButton.OperationState = 0;
            this.ObjectButton.Size = new System.Drawing.Size(24, 22);
            this.ObjectButton.StateAdd = false;
            this.ObjectButton.StateBrowse = false;
            this.ObjectButton.StateUpdate = false;
            this.ObjectButton.TabIndex = 14;
            this.ObjectButton.Text = "...";
            this.ObjectButton.Click += new System.EventHandler(this.ObjectButton_Click);
            // 
            // TaskCenterEdit
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BillIDObjectCode = "MsgID";
            this.ClientSize = new System.Drawing.Size(592, 313);
            this.Controls.Add(this.ObjectButton);
            this.InputTextStylesCode = "TaskCenterOtherBill";
            this.Name = "TaskCenterEdit";
            this.QueryConditionObjectCode = "MsgID";
            this.Text = "FrmBill---新增";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TaskCenterEdit_KeyDown);
            this.OperationStateChange += new System.EventHandler(this.TaskCenterEdit_OperationStateChange);
            this.Load += new System.EventHandler(this.TaskCenterEdit_Load);
            this.Controls.SetChildIndex(this.ObjectButton, 0);
            this.ResumeLayout(false);

        }
        #endregion

        #region 方法区
        #region 工具栏状态设置操作
        /// <summary>
        /// 工具条状态设置操作
        /// </summary>
        private void ToolState()
        {
            // Maps the inherited OperationState onto the buttons. New (0) allows Send and the
            // recipient picker. Modify (1) allows Send and Forward. Browse (2) allows everything
            // except Send and the picker. Any other value leaves the buttons as they are, and
            // BillButton in browse mode is set afterwards by ToolStateData or the load handler.
            switch (OperationState)
            {
                //新建模式
                case 0:
                    this.AddButton.Enabled = false;
                    this.ReplyButton.Enabled = false;
                    this.DelButton.Enabled = false;
                    this.SendButton.Enabled = true;
                    this.TransmitButton.Enabled = false;
                    this.HeadRowButton.Enabled = false;
                    this.TopRowButton.Enabled = false;
                    this.DownRowButton.Enabled = false;
                    this.EndRowButton.Enabled = false;
                    this.BillButton.Enabled = false;
                    this.ObjectButton.Enabled = true;
                    break;
                //修改模式
                case 1:
                    this.AddButton.Enabled = false;
                    this.ReplyButton.Enabled = false;
                    this.DelButton.Enabled = false;
                    this.SendButton.Enabled = true;
                    this.TransmitButton.Enabled = true;
                    this.HeadRowButton.Enabled = false;
                    this.TopRowButton.Enabled = false;
                    this.DownRowButton.Enabled = false;
                    this.EndRowButton.Enabled = false;
                    this.BillButton.Enabled = false;
                    break;
                //浏览模式
                case 2:
                    this.AddButton.Enabled = true;
                    this.ReplyButton.Enabled = true;
                    this.DelButton.Enabled = true;
                    this.SendButton.Enabled = false;
                    this.TransmitButton.Enabled = true;
                    this.HeadRowButton.Enabled = true;
                    this.TopRowButton.Enabled = true;
                    this.DownRowButton.Enabled = true;
                    this.EndRowButton.Enabled = true;
                    this.ObjectButton.Enabled = false;
                    break;

            }
        }
        /// <summary>
        /// Runs after ToolState in browse mode to decide whether a linked bill exists. A field that
        /// is empty or holds the literal text "null" counts as having no link.
        /// </summary>
        private void ToolStateData()
        {
            //单据按钮
            if (FindControl("BillCode").Text.Trim() != "" && FindControl("BillCode").Text.Trim() != "null")
                BillButton.Enabled = true;
            else
                BillButton.Enabled = false;

            if (FindControl("BillMainID").Text.Trim() != "" && FindControl("BillMainID").Text.Trim() != "null")
                BillButton.Enabled = true;
            else
                BillButton.Enabled = false;
            //答复按钮
            ReplyButton.Enabled = false;
            // Reply and Forward end up disabled here, even though ToolState has just enabled them
            // for browse mode.
            TransmitButton.Enabled = false;
        }
        #endregion

        #region 数据导航（浏览，首张，上张，下张，末张）操作

        /// <summary>
        /// 浏览操作
        /// </summary>
        private void BrowseOperation()
        {
            // Asks for one message through the inherited QueryOperation with the request
            // "TaskCenter_QueryOne". The returned dataset carries rows in "ReturnTable" on success
            // and an "Exception" table on failure.
            DataSet QueryReturndata;
            if (QueryOperation("TaskCenter_QueryOne", out QueryReturndata))
            {
                DataTable dtData = QueryReturndata.Tables["ReturnTable"];

                // An empty result returns before anything is cached, so QueryReturnTable keeps the
                // previously loaded row and the fields stay as they were.
                if (dtData.Rows.Count < 1) return;
                // A copy is kept so ReplyButtonOperation and TransmitButtonOperation can refill
                // the fields later from this row. This is the only assignment, and it comes after
                // the row check, so Rows[0] exists wherever the table is read.
                QueryReturnTable = dtData.Copy();
                //答复状态状态下
                if (sEventFlag == "Reply")
                {
                    // Without a SendObjectMail value there is no address to put into SourceMail,
                    // so the user is told and the form closes instead of showing a half-filled
                    // reply.
                    if (dtData.Rows[0]["SendObjectMail"] == System.DBNull.Value)
                    {
                        MessageWindow.Show("当前用户邮件地址信息不存在！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Close();
                        return;
                    }
                    //收件人
                    FindControl("SourceMail").Text = dtData.Rows[0]["SendObjectMail"].ToString().Trim();
                    //发件人
                    FindControl("Email").Text = dtData.Rows[0]["SourceMail"].ToString().Trim();
                    //邮件主题
                    FindControl("MsgName").Text = ("Re:" + dtData.Rows[0]["MsgName"].ToString().Trim());


                    // The linked bill code and main ID carry over, so the Bill button can still
                    // open the related bill from the reply.
                    FindControl("BillCode").Text = dtData.Rows[0]["BillCode"].ToString().Trim();

                    FindControl("BillMainID").Text = dtData.Rows[0]["BillMainID"].ToString().Trim();
                }
                else if (sEventFlag == "Transmit")
                {
                    // Same missing-address check as in the reply branch.
                    if (dtData.Rows[0]["SendObjectMail"] == System.DBNull.Value)
                    {
                        MessageWindow.Show("当前用户邮件地址信息不存在！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Close();
                        return;
                    }
                    // A forward takes SourceMail from the row but leaves Email untouched, so the
                    // recipient is picked afterwards, for example with ObjectButton. The subject
                    // becomes "Fw:" plus the trimmed original, so "Report " becomes "Fw:Report".
                    FindControl("SourceMail").Text = dtData.Rows[0]["SendObjectMail"].ToString().Trim();

                    FindControl("MsgName").Text = ("Fw:" + dtData.Rows[0]["MsgName"].ToString().Trim());

                    FindControl("BillCode").Text = dtData.Rows[0]["BillCode"].ToString().Trim();

                    FindControl("BillMainID").Text = dtData.Rows[0]["BillMainID"].ToString().Trim();

                    // Unlike a reply, a forward copies the body text.
                    FindControl("MsgContent").Text = dtData.Rows[0]["MsgContent"].ToString().Trim();
                }
                else if (sEventFlag == "Browse")
                {
                    // Browse shows the stored message as it is; MsgID is later parsed with
                    // Convert.ToInt32 by DelButtonOperation.
                    FindControl("MsgID").Text = dtData.Rows[0]["MsgID"].ToString();
                    FindControl("Email").Text = dtData.Rows[0]["Email"].ToString().Trim();
                    FindControl("SourceMail").Text = dtData.Rows[0]["SourceMail"].ToString().Trim();
                    FindControl("MsgName").Text = dtData.Rows[0]["MsgName"].ToString().Trim();

                    FindControl("BillCode").Text = dtData.Rows[0]["BillCode"].ToString().Trim();

                    FindControl("BillMainID").Text = dtData.Rows[0]["BillMainID"].ToString().Trim();

                    FindControl("MsgContent").Text = dtData.Rows[0]["MsgContent"].ToString().Trim();
                }

            }
            else
            {
                // On failure in browse mode the inputs are reset through the inherited
                // BillInputControlResume. The error text is taken from the first row of the
                // "Exception" table whenever a result dataset came back.
                if (this.OperationState == 2) BillInputControlResume();
                if (QueryReturndata != null)
                {
                    //记录查询操作错误信息
                    MessageWindow.Show(QueryReturndata.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }



        /// <summary>
        /// 发送按钮操作
        /// </summary>
        private void SendButtonOperation()
        {
            // A failed validation stops the send before anything is gathered; GetBillData collects
            // the current field values for the save request.
            if (BillDataValidity() == false) return;
            DataSet QueryReturnDataSet;
            DataSet dsData = GetBillData;
            // Only new mode (0) sends; in modify or browse mode the switch does nothing.
            switch (OperationState)
            {
                #region 新建模式
                case 0:
                    // After a successful "TaskCenter_Insert" the form switches to browsing the
                    // saved mail and refreshes MsgID through GetBillIdCodeOperation. On failure
                    // the message comes from the first row of the first returned table.
                    if (this.SaveOperation("TaskCenter_Insert", dsData, out QueryReturnDataSet))
                    {
                        sEventFlag = "Browse";
                        OperationState = 2;
                        GetBillIdCodeOperation();
                    }
                    else
                    {
                        MessageWindow.Show(QueryReturnDataSet.Tables[0].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;
                #endregion
            }
        }

        /// <summary>
        /// 删除按钮操作
        /// </summary>
        private void DelButtonOperation()
        {

            // There is nothing to delete without an inherited query condition, and the user must
            // also confirm with Yes.
            if (QueryCondition == null) return;
            if (MessageWindow.Show("是否删除当前邮件？", StaticVariable.MessageBoxTitle, System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;

            DataSet QueryReturndata;
            // The delete request is an AccessDataSet named "TaskCenter_Delete", with a
            // "QueryCondition" table of Name/Value rows appended to it.
            DataSet dsLocal = new AccessDataSet().CreatInDataSet("TaskCenter_Delete");

            //创建Condition表结构实例
            DataTable dtCondition = new DataTable("QueryCondition");
            dtCondition.Columns.Add("Name");
            dtCondition.Columns.Add("Value");

            DataRow dr = dtCondition.NewRow();

            dr["Name"] = "MsgID";
            // MsgID must hold numeric text, because Convert.ToInt32 throws on anything else,
            // including an empty field.
            dr["Value"] = Convert.ToInt32(FindControl("MsgID").Text);
            dtCondition.Rows.Add(dr);

            // Example: on entering new mode the ID 42 was read. This request then gets the rows
            // MsgID=current and OldMsgID=42, and iMaxMsgID goes back to 0, so a second delete
            // sends only MsgID.
            if (iMaxMsgID != 0)
            {
                dr = dtCondition.NewRow();
                dr["Name"] = "OldMsgID";
                dr["Value"] = iMaxMsgID;
                dtCondition.Rows.Add(dr);
                iMaxMsgID = 0;
            }

            dsLocal.Tables.Add(dtCondition);

            // After a successful delete the inputs are reset and Forward, Reply and Delete are
            // disabled, because no current mail is left to act on.
            if (StaticVariable.sZENLEREXWebService.Execute(dsLocal, out QueryReturndata))
            {
                BillInputControlResume();
                TransmitButton.Enabled = false;
                ReplyButton.Enabled = false;
                DelButton.Enabled = false;
                return;
            }
            else
            {
                //记录查询操作错误信息
                MessageWindow.Show(QueryReturndata.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// 答复按钮操作
        /// </summary>
        private void ReplyButtonOperation()
        {
            // Works only after BrowseOperation has cached a row. The state is set to new before
            // the address check, so even a reply that ends by closing the form has already left
            // browse mode.
            if (QueryReturnTable == null) return;
            OperationState = 0;
            // Fills the fields the same way as the "Reply" branch of BrowseOperation: SourceMail
            // from the row's SendObjectMail, Email from the row's SourceMail, and the subject
            // prefixed with "Re:", so "Plan" becomes "Re:Plan". The body is left unchanged.
            if (QueryReturnTable.Rows[0]["SendObjectMail"] == System.DBNull.Value)
            {
                MessageWindow.Show("当前用户邮件地址信息不存在！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Close();
                return;
            }
            //收件人
            FindControl("SourceMail").Text = QueryReturnTable.Rows[0]["SendObjectMail"].ToString().Trim();
            //发件人
            FindControl("Email").Text = QueryReturnTable.Rows[0]["SourceMail"].ToString().Trim();
            //邮件主题
            FindControl("MsgName").Text = ("Re:" + QueryReturnTable.Rows[0]["MsgName"].ToString().Trim());


            // Bill links carry over so the Bill button keeps working on the reply.
            FindControl("BillCode").Text = QueryReturnTable.Rows[0]["BillCode"].ToString().Trim();

            FindControl("BillMainID").Text = QueryReturnTable.Rows[0]["BillMainID"].ToString().Trim();


        }


        /// <summary>
        /// 转发按钮操作
        /// </summary>
        private void TransmitButtonOperation()
        {
            // Mirrors the "Transmit" branch of BrowseOperation, working from the cached row. It
            // copies the subject with "Fw:", the bill links and the body, and leaves Email for the
            // user to fill.
            if (QueryReturnTable == null) return;
            OperationState = 0;
            if (QueryReturnTable.Rows[0]["SendObjectMail"] == System.DBNull.Value)
            {
                MessageWindow.Show("当前用户邮件地址信息不存在！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Close();
                return;
            }
            FindControl("SourceMail").Text = QueryReturnTable.Rows[0]["SendObjectMail"].ToString().Trim();

            FindControl("MsgName").Text = ("Fw:" + QueryReturnTable.Rows[0]["MsgName"].ToString().Trim());

            FindControl("BillCode").Text = QueryReturnTable.Rows[0]["BillCode"].ToString().Trim();

            FindControl("BillMainID").Text = QueryReturnTable.Rows[0]["BillMainID"].ToString().Trim();

            FindControl("MsgContent").Text = QueryReturnTable.Rows[0]["MsgContent"].ToString().Trim();



        }

        /// <summary>
        /// 单据按钮操作
        /// </summary>
        private void BillButtonOperation()
        {
            #region


            // A bill code and a bill main ID are both needed to find and open the linked bill.
            string sBillCode = FindControl("BillCode").Text.Trim();
            string sBillMainID = FindControl("BillMainID").Text.Trim();

            if (sBillCode == "" || sBillMainID == "")
            {
                MessageWindow.Show("该记录参数不正确或不存在相关单据！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The "TaskCenter_BillBrowse" lookup receives the bill code and the message ID as
            // conditions. It must answer with exactly one configuration row, which names the ID
            // field, the assembly file, the class and the method used to open the bill.
            DataTable dtCondition = new CreatorQueryConditionTable().Creator();
            DataRow dr = dtCondition.NewRow();
            dr["Name"] = "BillCode";
            dr["Value"] = sBillCode;
            dtCondition.Rows.Add(dr);

            dr = dtCondition.NewRow();
            dr["Name"] = "MsgID";
            dr["Value"] = FindControl("MsgID").Text.Trim();
            dtCondition.Rows.Add(dr);

            DataSet dsData = new DataSet();
            if (this.PublicServerOperation("TaskCenter_BillBrowse", dtCondition, out dsData))
            {
                DataTable dt = dsData.Tables["ReturnTable"];
                if (dt.Rows.Count != 1)
                {
                    MessageWindow.Show("不存在相关单据设置或设置错误！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // A DataRow indexer returns DBNull rather than null for an empty cell, and DBNull
                // converts to an empty string. The empty-string check below is therefore what
                // rejects missing settings.
                string sFieldCode = (dt.Rows[0]["BillIDField"] != null ? dt.Rows[0]["BillIDField"].ToString().Trim() : "");
                string sDLLFile = (dt.Rows[0]["DLLFileName"] != null ? dt.Rows[0]["DLLFileName"].ToString().Trim() : "");
                string sClassName = (dt.Rows[0]["ClassName"] != null ? dt.Rows[0]["ClassName"].ToString().Trim() : "");
                string sMethod = (dt.Rows[0]["Method"] != null ? dt.Rows[0]["Method"].ToString().Trim() : "");

                if (sFieldCode == "" || sDLLFile == "" || sClassName == "" || sMethod == "")
                {
                    MessageWindow.Show("相关单据参数设置错误！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                try
                {
                    // The assembly is loaded from the application start folder: a DLLFileName of
                    // "Sales.dll" gives StartupPath + "\Sales.dll". Any failure from here to the
                    // final method call, including a missing file or class, ends in one generic
                    // error message.
                    Assembly assembly = Assembly.LoadFrom(Application.StartupPath + "\\" + sDLLFile);
                    Type type = null;
                    Object obj = null;

                    // The class name is matched ignoring case and throws if it is absent. The
                    // instance is then created through the parameterless constructor.
                    type = assembly.GetType(sClassName, true, true);
                    obj = type.InvokeMember(null, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance, null, null, null);

                    //复制公共参数
                    object[] ob = { false };
                    // With DeclaredOnly, InvokeMember sees only the members declared on the exact
                    // type given. Each property is therefore set on the ancestor that declares it:
                    // Copy, QueryCondition, OperationState, BillIdNumberCode and QueryData on the
                    // direct base type, and MdiParent three levels up.
                    type.BaseType.InvokeMember("Copy", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty, null, obj, ob);

                    //设置单据识别参数
                    DataTable dtConditionBill = new DataTable("QueryCondition");
                    dtConditionBill.Columns.Add("Name");
                    dtConditionBill.Columns.Add("Value");
                    
                    // One condition row identifies the bill: its name is the configured ID field
                    // and its value is this mail's bill main ID.
                    DataRow drr = dtConditionBill.NewRow();
                    drr["Name"] = sFieldCode;
                    drr["Value"] = sBillMainID;
                    dtConditionBill.Rows.Add(drr);

                    object[] objec ={ dtConditionBill };
                    type.BaseType.InvokeMember("QueryCondition", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty, null, obj, objec);

                    //操作状态
                    object[] objState = { (int)2 };
                    // The opened bill starts in browse mode (2) and is given the bill code from
                    // this mail.
                    type.BaseType.InvokeMember("OperationState", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty, null, obj, objState);

                    //设置单据编号
                    object[] objNumber ={ sBillCode };
                    type.BaseType.InvokeMember("BillIdNumberCode", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty, null, obj, objNumber);

                    //查询数据集
                    object[] objData;
                    // Preloaded data is passed on only when the lookup returned a "QueryData"
                    // table that has at least one row and no column named "AAA". A copy is handed
                    // over, so the other form gets its own table.
                    if (dsData.Tables["QueryData"] != null && dsData.Tables["QueryData"].Columns["AAA"] == null
                        && dsData.Tables["QueryData"].Rows.Count >= 1)
                    {
                        objData = new Object[1] { dsData.Tables["QueryData"].Copy() };
                        type.BaseType.InvokeMember("QueryData", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty, null, obj, objData);
                    }
                    //设置MdiForm属性
                    object[] objMdiForm = { this.MdiParent };
                    // The new form is placed inside the same MDI parent as this one.
                    type.BaseType.BaseType.BaseType.InvokeMember("MdiParent", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty, null, obj, objMdiForm);

                    //设置显示方式
                    MethodInfo method = type.GetMethod(sMethod, new Type[] { });
                    // The display method must be public and take no parameters. If GetMethod finds
                    // none it returns null, the call throws, and the catch reports the error.
                    method.Invoke(obj, null);
                }
                catch
                {
                    MessageWindow.Show("打开单据错误！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            else
            {
                //记录查询操作错误信息
                MessageWindow.Show(dsData.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            #endregion
        }

        /// <summary>
        /// 定位首张按钮操作
        /// </summary>
        private void HeadRowButtonOperation()
        {
            // Each navigation action reloads the fields only when the inherited move reports
            // success.
            if (HeadPage()) BrowseOperation();//转换到浏览模式
        }
        /// <summary>
        /// 定位末张按钮操作
        /// </summary>
        private void EndRowButtonOperation()
        {
            if (EndPage()) BrowseOperation();
        }
        /// <summary>
        /// 定位上张按钮操作
        /// </summary>
        private void TopRowButtonOperation()
        {
            // If stepping back fails, the form falls back to the first record, so pressing
            // previous on the first mail reloads that same mail.
            if (TopPage())
            {
                BrowseOperation();//转换到浏览模式
            }
            else if (HeadPage()) //转换到浏览模式
            {
                BrowseOperation();
            }
        }
        /// <summary>
        /// 定位下张按钮操作
        /// </summary>
        private void DownRowButtonOperation()
        {
            // If stepping forward fails, the last record is loaded instead.
            if (DownPage())
            {
                BrowseOperation();//转换到浏览模式
            }
            else if (EndPage())  //转换到浏览模式
            {
                BrowseOperation();
            }
        }
        #endregion

        #region 取得单据ID和编号操作
        /// <summary>
        /// 取得单据ID和编号操作
        /// </summary>
        private void GetBillIdCodeOperation()
        {
            // Asks the server for the highest message ID through "TaskCenter_GetMaxID" and writes
            // it into the field named by BillIDObjectCode, which the designer sets to "MsgID". The
            // first returned row is read without checking the row count.
            DataSet dsLocal = new AccessDataSet().CreatInDataSet("TaskCenter_GetMaxID");
            DataSet dsData = new DataSet();
            if (StaticVariable.sZENLEREXWebService.Execute(dsLocal, out dsData))
            {
                DataTable dtData = dsData.Tables["ReturnTable"];
                //单据ID号
                FindControl(BillIDObjectCode).Text = dtData.Rows[0]["MsgID"].ToString();
            }
            else
            {
                //记录查询操作错误信息
                MessageWindow.Show(dsData.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        #endregion

        #region 事件处理

        //工具栏按钮事件
        private void toolBarBase_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Separators have no Tag, so clicks on them return here. Every other button is
            // dispatched by the Tag string set in the designer, so renaming a Tag means changing
            // the matching case as well.
            if (e.Button.Tag == null) return;
            switch (e.Button.Tag.ToString())
            {
                //操作状态设置为添加模式
                case "AddButton":
                    // Starting a new mail clears sEventFlag so that a previous Reply or Browse
                    // flag no longer applies, then fetches the operator's own address into
                    // SourceMail.
                    OperationState = 0;//转换到新建模式
                    sEventFlag = "";
                    GetMyEmail();
                    break;
                //定位回复状态
                case "ReplyButton":
                    ReplyButtonOperation();//转换到答复模式
                    break;
                //定位转发状态
                case "TransmitButton":
                    TransmitButtonOperation();//转换到转发模式
                    break;
                //发送按钮
                case "SendButton":

                    SendButtonOperation();
                    break;
                //删除按钮
                case "DelButton":
                    DelButtonOperation();
                    break;
                //单据按钮
                case "BillButton":

                    BillButtonOperation();
                    break;
                //定位首张
                case "HeadRowButton":
                    HeadRowButtonOperation();
                    break;
                //定位末张
                case "EndRowButton":
                    EndRowButtonOperation();
                    break;
                //定位上张
                case "TopRowButton":
                    TopRowButtonOperation();
                    break;
                //定位下张
                case "DownRowButton":
                    DownRowButtonOperation();
                    break;
                //系统帮助
                case "SysHelpButton":
                    // Help is reached by simulating an F1 key press on the active window.
                    SendKeys.Send("{F1}");
                    break;
                //系统退出  
                case "ExitButton":
                    Close();
                    break;
            }
        }
        //系统操作状态发生改变的触发事件
        private void TaskCenterEdit_OperationStateChange(object sender, System.EventArgs e)
        {

            // The toolbar is refreshed on every state change. Entering new mode also fetches the
            // current highest message ID into MsgID and records it in iMaxMsgID, and entering
            // browse mode rechecks the Bill button.
            ToolState();//设置工具栏状态

            if (OperationState == 0)
            {
                GetBillIdCodeOperation();
                // Depends on GetBillIdCodeOperation having left numeric text in MsgID. If that
                // request failed, the field keeps its previous text, and that text is what gets
                // parsed.
                iMaxMsgID = Convert.ToInt32(FindControl("MsgID").Text);
            }
            if (OperationState == 2)
            {
                ToolStateData();//设置工具栏单据按钮状态
            }
        }

        private void TaskCenterEdit_Load(object sender, System.EventArgs e)
        {
            //系统加载事件
            //设置工具条状态
            ToolState();
            // The two conditions are complements. Any state other than new, or any nonempty flag,
            // loads a message through BrowseOperation; only a new mail with no flag fetches the
            // sender address instead.
            if (OperationState != 0 || sEventFlag != "")
                BrowseOperation();
            else if (OperationState == 0 && sEventFlag == "")
                GetMyEmail();


            // In browse mode the Bill button is enabled only when BillMainID and BillCode both
            // hold something other than empty text or "null".
            if (OperationState == 2)
            {
                //打开单据按钮状态
                if (FindControl("BillMainID").Text == "" || FindControl("BillMainID").Text == "null"
                    || FindControl("BillCode").Text == "" || FindControl("BillCode").Text == "null")
                    BillButton.Enabled = false;
                else
                    BillButton.Enabled = true;

            }
        }

        /// <summary>
        /// Ctrl+PageDown, Ctrl+PageUp, Ctrl+Home and Ctrl+End repeat the navigation buttons. Each
        /// shortcut runs only while its button is enabled, so the shortcuts follow the same rules
        /// ToolState sets.
        /// </summary>
        private void TaskCenterEdit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.PageDown:
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control && DownRowButton.Enabled)
                        DownRowButtonOperation();
                    break;
                case Keys.PageUp:
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control && TopRowButton.Enabled)
                        TopRowButtonOperation();
                    break;
                case Keys.Home:
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control && HeadRowButton.Enabled)
                        HeadRowButtonOperation();
                    break;
                case Keys.End:
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control && EndRowButton.Enabled)
                        EndRowButtonOperation();
                    break;
            }
        }

        /// <summary>
        /// The picker is modal; only a nonempty sEmails replaces the Email field, so an empty
        /// choice keeps the current text.
        /// </summary>
        private void ObjectButton_Click(object sender, EventArgs e)
        {
            frmSendObjectList fmList = new frmSendObjectList();
            fmList.ShowDialog();
            if (fmList.sEmails != "")
                this.FindControl("Email").Text = fmList.sEmails;
        }
        /// <summary>
        /// 获得当前操作员的电子邮件信息
        /// </summary>
        private void GetMyEmail()
        {
            // The "TaskCenter_SendObject" request carries a one-row "dtUser" table holding the
            // current operator code. The Email of the first returned row becomes SourceMail.
            DataSet dsLocal = new AccessDataSet().CreatInDataSet("TaskCenter_SendObject");

            DataTable dtUser = new DataTable("dtUser");
            dtUser.Columns.Add("UserCode");

            DataRow drUser = dtUser.NewRow();
            drUser["UserCode"] = StaticVariable.OperationUserCode;
            dtUser.Rows.Add(drUser);

            dsLocal.Tables.Add(dtUser);

            DataSet dsData = new DataSet();
            if (StaticVariable.sZENLEREXWebService.Execute(dsLocal, out dsData))
            {
                DataTable dtData = dsData.Tables["ReturnTable"];
                // If no address is found for the operator, the user is told and the form closes.
                if (dtData.Rows.Count < 1)
                {
                    MessageWindow.Show("发件人的邮件地址信息不存在！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                    return;
                }
                FindControl("SourceMail").Text = dtData.Rows[0]["Email"].ToString().Trim();
            }
            else
            {
                //记录查询操作错误信息
                MessageWindow.Show(dsData.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

    }

}
