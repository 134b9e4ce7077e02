/*
 * Lists the current user's messages in a detail list view and drives the create, browse, reply,
 * forward, delete, search and auto-refresh actions through one remote service. Every server call
 * takes the same path: AccessDataSet builds a request DataSet from a named key, a condition table
 * is added, and StaticVariable.sZENLEREXWebService.Execute returns either a ReturnTable or an
 * Exception table whose first message is shown. The QueryCondition field holds the last filter, so
 * refresh, F5 and the timer repeat it, and QueryReturnTable keeps the last result for the edit
 * dialog. TaskCenterLoad runs the first query and arms the timer from the user's stored settings.
 */
using System;
using System.Data;
using System.Windows.Forms;

using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 邮件管理用户控件

	/// </summary>
	public partial class TaskCenter : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// 查询条件表,该表用于在刷新的时候可以按照查询条件进行刷新
        /// </summary>
        private DataTable QueryCondition = null;
        /// <summary>
        /// 查询后的返回表,该表用于在刷新后显示完整信息
        /// </summary>
        private DataTable QueryReturnTable = null;
        /// <summary>
        /// 编辑事件标志
        /// </summary>
        private string sEventFlag = "";
        /// <summary>
        /// 自动刷新标志
        /// </summary>
        private bool bAutoRefreshFlag = false;
        /// <summary>
        /// 自动刷新间隔(分钟)
        /// </summary>
        private int iRefreshInterval = 0;

        /// <summary>
        /// 构造方法，初始化

        /// </summary>
        public TaskCenter()
        {
            // 初始化窗体

            InitializeComponent();
        }

        #region 邮件处理者的事件处理

        /// <summary>
        /// 点击新建按钮
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        private void AddButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Clearing the flag makes BrowseRowOperation take the branch that checks the sender's
            // address record instead of sending a message ID.
            sEventFlag = "";
            BrowseRowOperation(0);//0为新建
        }
        /// <summary>
        /// 点击浏览按钮

        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        private void BrowseButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Browse needs exactly one selected row because BrowseRowOperation reads only the
            // first selected item's ID; zero or several rows get this prompt instead.
            if (lvTask.SelectedItems == null || lvTask.SelectedItems.Count != 1)
            {
                MessageWindow.Show("请选择一封邮件！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // BrowseRowOperation reads this flag to send the selected message ID and passes it on
            // to the edit dialog; state 2 opens the dialog for browsing.
            sEventFlag = "Browse";
            BrowseRowOperation(2);//2为浏览

        }
        /// <summary>
        /// 点击答复按钮

        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        private void ReplyButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (lvTask.SelectedItems == null || lvTask.SelectedItems.Count != 1)
            {
                MessageWindow.Show("请选择一封邮件！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Reply opens the editor in new-message state 0, but the non-empty flag still makes
            // BrowseRowOperation send the original message ID to the dialog.
            sEventFlag = "Reply";
            BrowseRowOperation(0);//0为新建

        }
        /// <summary>
        /// 点击转发按钮

        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        private void TransmitButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (lvTask.SelectedItems == null || lvTask.SelectedItems.Count != 1)
            {
                MessageWindow.Show("请选择一封邮件！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Works like reply: state 0 with the "Transmit" flag, which carries the selected
            // message ID to the dialog.
            sEventFlag = "Transmit";
            BrowseRowOperation(0);//0为新建


        }
        /// <summary>
        /// 点击删除按钮

        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        private void DelButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Unlike the single-row actions, delete accepts any number of selected rows above
            // zero; DelButtonOperation builds one condition row per selected item.
            if (lvTask.SelectedItems == null || lvTask.SelectedItems.Count == 0)
            {
                MessageWindow.Show("请选择一封邮件！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DelButtonOperation();
        }
        /// <summary>
        /// 点击刷新按钮

        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        private void RefreshButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Repeats the stored filter, or builds the default filter for the current user if none
            // has been stored yet.
            RefreshButtonOperation();
        }
        /// <summary>
        /// 点击查询按钮

        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        private void QueryButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Opens the search dialog and replaces the stored filter only when the dialog returns
            // one.
            QueryButtonOperation();
        }
        /// <summary>
        /// 点击设置按钮

        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        private void SetButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Reloads the user's stored refresh settings before the settings dialog is shown.
            SetButtonOperation();

        }
        /// <summary>
        /// 编辑邮件操作
        /// </summary>
        /// <param name="OperationState">操作方式</param>
        private void BrowseRowOperation(int OperationState)
        {
            //更改浏览状态，创建查询条件
            DataTable QueryCondition = new DataTable("QueryCondition");
            // This local table shadows the QueryCondition field, so the stored search filter is
            // left untouched and only this table goes to the edit dialog.
            QueryCondition.Columns.Add("Name");//访问条件
            // The Value column is typed Int32, so the message ID text assigned below is converted
            // to an integer when stored, and text that is not a number throws.
            QueryCondition.Columns.Add("Value", System.Type.GetType("System.Int32"));//访问条件值
            // For reply, forward and browse the flag is non-empty, so one MsgID row from the first
            // column of the first selected item is sent; for a new message the table stays empty
            // and the sender's address is checked instead.
            if (sEventFlag != "")//如果是答复，则转发需要原邮件
            {
                DataRow NewQueryConditionRow = QueryCondition.NewRow();
                NewQueryConditionRow["Name"] = "MsgID";
                NewQueryConditionRow["Value"] = lvTask.SelectedItems[0].SubItems[0].Text.ToString();//编号
                QueryCondition.Rows.Add(NewQueryConditionRow);
            }
            else//否则则需要查询当前用户的邮箱地址信息

            {
                // The request keyed "TaskCenter_SendObject" carries a dtUser table with the
                // current user's code; its result is used only to confirm that at least one
                // address row exists.
                AccessDataSet accessDataSet=new AccessDataSet();
                DataSet dsSendObject = accessDataSet.CreatInDataSet("TaskCenter_SendObject");
                DataTable QueryCondition_User = new DataTable("dtUser");
                QueryCondition_User.Columns.Add("UserCode");

                DataRow NewQueryConditionRow_User = QueryCondition_User.NewRow();
                NewQueryConditionRow_User["UserCode"] = StaticVariable.OperationUserCode;
                QueryCondition_User.Rows.Add(NewQueryConditionRow_User);

                dsSendObject.Tables.Add(QueryCondition_User);

                DataSet sOutDs = new DataSet();
                // A failed call is reported from the first row of the Exception table in the
                // output and returns before the dialog opens.
                if (!StaticVariable.sZENLEREXWebService.Execute(dsSendObject, out sOutDs))
                {
                    MessageWindow.Show(sOutDs.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    DataTable ReturnTable = sOutDs.Tables["ReturnTable"];
                    // An empty ReturnTable means there is no address record for this user, so no
                    // new message is started.
                    if (ReturnTable.Rows.Count < 1)
                    {
                        MessageWindow.Show("发件人的邮件地址信息不存在！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
            }


            // The dialog is shown modally, so the refresh below runs only after it closes and
            // picks up whatever the dialog saved or changed.
            TaskCenterEdit TaskCenterEditDialog = new TaskCenterEdit();//实例化一个编辑对话框
            //向编辑对话框传送相关属性

            TaskCenterEditDialog.QueryCondition = QueryCondition;
            TaskCenterEditDialog.OperationState = OperationState;
            TaskCenterEditDialog.sEventFlag = this.sEventFlag;
            // QueryReturnTable is null until a query has succeeded at least once.
            TaskCenterEditDialog.QueryData = this.QueryReturnTable;

            TaskCenterEditDialog.ShowDialog();//显示该对话框
            RefreshButtonOperation();//刷新操作

        }
        /// <summary>
        /// 删除当前邮件

        /// </summary>
        private void DelButtonOperation()
        {
            // Only a No answer cancels; any other result goes on to the delete request.
            if (MessageWindow.Show("确定删除当前选择的邮件吗？", StaticVariable.MessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;//如果选择不删除则返回
            AccessDataSet accessDataSet=new AccessDataSet();
            //根据Table中的标识保存结构文件创建Delete数据集
            DataSet dsDelete = accessDataSet.CreatInDataSet("TaskCenter_Delete");
            //定义一个输出数据集用于保存返回信息
            DataSet sOutDs = new DataSet();
            //定义一个条件表
            DataTable QueryCondition = new DataTable("QueryCondition");
            // Unlike the browse request, Value is untyped here, so the IDs are sent as text.
            QueryCondition.Columns.Add("Name");
            QueryCondition.Columns.Add("Value");
            //创建删除条件
            DataRow NewQueryConditionRow;
            // One MsgID row per selected item: three selected messages give three rows, all sent
            // in a single TaskCenter_Delete request.
            for (int i = 0; i < this.lvTask.SelectedItems.Count; i++)
            {
                NewQueryConditionRow = QueryCondition.NewRow();
                NewQueryConditionRow["Name"] = "MsgID";
                NewQueryConditionRow["Value"] = this.lvTask.SelectedItems[i].SubItems[0].Text;//编号
                QueryCondition.Rows.Add(NewQueryConditionRow);
            }
           
            // On success the list is reloaded with the stored filter; on failure the first
            // exception message is shown and the list is left as it was.
            dsDelete.Tables.Add(QueryCondition);

            //调用删除事件

            if (!StaticVariable.sZENLEREXWebService.Execute(dsDelete, out sOutDs))
                MessageWindow.Show(sOutDs.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                RefreshButtonOperation();//刷新数据
        }
        /// <summary>
        /// 刷新操作,该方法是按照在对象初始化时所有的QueryCondition表进行直接查询
        /// </summary>
        private void RefreshButtonOperation()
        {
            // The field is null until TaskCenterLoad or a search sets it; in that case the default
            // filter is built once and stored, so later refreshes reuse it.
            if (QueryCondition == null)//如果还没有进行查询操作
            {
                //则按照当前用户为条件进行查询
                DataTable QueryCondition = new DataTable("QueryCondition");
                QueryCondition.Columns.Add("Name");//访问条件
                QueryCondition.Columns.Add("Value");//访问条件值
                QueryCondition.Columns.Add("FieldName");//访问字段名称
                // DataType and QueryConnectionType are Int16 codes passed unchanged to the
                // service; the UserCode row uses DataType 0 and the BrowseFlag row uses 1.
                QueryCondition.Columns.Add("DataType", System.Type.GetType("System.Int16"));//数据类型
                QueryCondition.Columns.Add("QueryConnectionType", System.Type.GetType("System.Int16"));//查询项中的连接类型

                //增加用户信息
                DataRow NewQueryConditionRow = QueryCondition.NewRow();
                NewQueryConditionRow["Name"] = "UserCode";
                NewQueryConditionRow["Value"] = StaticVariable.OperationUserCode;
                NewQueryConditionRow["FieldName"] = "c.UserCode";
                NewQueryConditionRow["DataType"] = 0;
                NewQueryConditionRow["QueryConnectionType"] = 0;
                QueryCondition.Rows.Add(NewQueryConditionRow);
                //增加浏览标志
                NewQueryConditionRow = QueryCondition.NewRow();
                // Second condition, on field c.BrowseFlag with value 0, using connection type 0
                // like the first row.
                NewQueryConditionRow["Name"] = "BrowseFlag";
                NewQueryConditionRow["Value"] = 0;
                NewQueryConditionRow["FieldName"] = "c.BrowseFlag";
                NewQueryConditionRow["DataType"] = 1;
                NewQueryConditionRow["QueryConnectionType"] = 0;
                QueryCondition.Rows.Add(NewQueryConditionRow);
                //复制到对象结构

                this.QueryCondition = QueryCondition.Copy();

            }
            // Runs whether the filter was just built or was already stored.
            QueryOperation();//进行查询

        }

        /// <summary>
        /// 查询操作
        /// </summary>
        private void QueryButtonOperation()
        {
            // The dialog is modal; a null QueryCondition after it closes leaves the stored filter
            // and the list unchanged.
            TaskCenterQC QCDialog = new TaskCenterQC();//初始化一个查询用对话框
            QCDialog.ShowDialog();//显示对话框
            if (QCDialog.QueryCondition != null)
            {
                // Only the table named QueryCondition is copied out of the returned DataSet, so
                // later refreshes no longer depend on the dialog object.
                this.QueryCondition = QCDialog.QueryCondition.Tables["QueryCondition"].Copy();//复制条件表
                QueryOperation();//查询操作
            }
        }
        /// <summary>
        /// 设置操作
        /// </summary>
        private void SetButtonOperation()
        {
            // GetAutoRefreshFlag reloads bAutoRefreshFlag and iRefreshInterval from the server, so
            // the dialog starts from the stored values; with no settings row the dialog is not
            // opened, and a failed call shows its own error before this message.
            if (!GetAutoRefreshFlag())//获取当前对话框的设置属性,如果没有获取到用户的设置属性
            {
                MessageWindow.Show("当前用户的发送对象设置不存在！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else//如果正常获取
            {
                // The values chosen in the dialog are applied only to the timer; the
                // bAutoRefreshFlag and iRefreshInterval fields here are not updated from it.
                AutoRefreshSet ARSDialog = new AutoRefreshSet();//初始化设置对话框
                ARSDialog.bAutoRefreshFlag = this.bAutoRefreshFlag;//向该对话框设置当前值
                ARSDialog.iRefreshInterval = this.iRefreshInterval;
                ARSDialog.ShowDialog();//显示设置对话框
                if (ARSDialog.bAutoRefreshFlag)//如果选择了自动刷新则直接生效
                {
                    // Minutes are converted to milliseconds. For example, 5 minutes gives 300000.
                    // A Windows Forms timer rejects an interval below 1, so with an interval of 0
                    // the timer keeps its previous interval.
                    if (ARSDialog.iRefreshInterval > 0)
                        this.TimerAutoRefresh.Interval = 60000 * ARSDialog.iRefreshInterval;
                    // Once enabled, each tick refreshes the list and then raises
                    // OnTimerAutoRefreshTick for any subscriber.
                    this.TimerAutoRefresh.Enabled = true;
                }
                else if (!ARSDialog.bAutoRefreshFlag)//如果不要求则时间参数失效
                    this.TimerAutoRefresh.Enabled = false;

            }
        }

        #endregion

        #region 列表的处理事件

        /// <summary>
        /// 在列表中点击了某一行
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        private void lvTask_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-click needs at least one selected row; with several selected,
            // BrowseRowOperation browses only the first.
            if (lvTask.SelectedItems == null || lvTask.SelectedItems.Count == 0)
            {
                MessageWindow.Show("请选择一封邮件！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            sEventFlag = "Browse";
            BrowseRowOperation(2);//2为浏览
        }

        /// <summary>
        /// 点击列头的时候完成排序
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        private void lvTask_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Each click builds a new comparer for the clicked column index; the comparison rules
            // live in ListViewItemComparer.
            this.lvTask.ListViewItemSorter = new ListViewItemComparer(e.Column);
            this.lvTask.Sort();
        }
        /// <summary>
        /// 定时器发生
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        private void TimerAutoRefresh_Tick(object sender, System.EventArgs e)
        {
            //发生后首先进行刷新任务
            RefreshButtonOperation();
            //再触发该事件用于通知任务栏进行操作
            if (OnTimerAutoRefreshTick != null)
                OnTimerAutoRefreshTick(sender, e);
        }

        /// <summary>
        /// 键盘事件处理
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        private void lvTask_KeyDown(object sender, KeyEventArgs e)
        {
            // F5 and Delete mirror the refresh and delete buttons, including the same
            // empty-selection prompt; other keys are ignored.
            switch (e.KeyCode)
            {
                case Keys.F5://如果按下F5则进行刷新处理
                    RefreshButtonOperation();
                    break;
                case Keys.Delete://如果是删除键
                    if (lvTask.SelectedItems == null || lvTask.SelectedItems.Count == 0)
                    {
                        MessageWindow.Show("请选择一封邮件！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    DelButtonOperation();
                    break;
                default:
                    break;

            }
        }
        #endregion

        #region 查询列表的方法

        /// <summary>
        /// 邮件管理初始化方法
        /// </summary>
        public void TaskCenterLoad()
        {
            //初始化查询条件
            DataTable QueryCondition = new DataTable("QueryCondition");
            // Builds the same default filter as RefreshButtonOperation: the current user's code
            // plus BrowseFlag 0, in the five-column layout the query request uses.
            QueryCondition.Columns.Add("Name");//访问条件
            QueryCondition.Columns.Add("Value");//访问条件值
            QueryCondition.Columns.Add("FieldName");//访问字段名称
            QueryCondition.Columns.Add("DataType", System.Type.GetType("System.Int16"));//数据类型
            QueryCondition.Columns.Add("QueryConnectionType", System.Type.GetType("System.Int16"));//查询项中的连接类型

            //增加用户信息
            DataRow NewQueryConditionRow = QueryCondition.NewRow();
            NewQueryConditionRow["Name"] = "UserCode";
            NewQueryConditionRow["Value"] = StaticVariable.OperationUserCode;
            NewQueryConditionRow["FieldName"] = "c.UserCode";
            NewQueryConditionRow["DataType"] = 0;
            NewQueryConditionRow["QueryConnectionType"] = 0;
            QueryCondition.Rows.Add(NewQueryConditionRow);
            //增加浏览标志
            NewQueryConditionRow = QueryCondition.NewRow();
            NewQueryConditionRow["Name"] = "BrowseFlag";
            NewQueryConditionRow["Value"] = 0;
            NewQueryConditionRow["FieldName"] = "c.BrowseFlag";
            NewQueryConditionRow["DataType"] = 1;
            NewQueryConditionRow["QueryConnectionType"] = 0;
            QueryCondition.Rows.Add(NewQueryConditionRow);
            //初始化查询
            this.QueryCondition = new DataTable();
            // Storing a copy makes later refreshes repeat this filter until a search replaces it.
            this.QueryCondition = QueryCondition.Copy();
            // If this query fails, nothing is shown and the list and QueryReturnTable stay as they
            // were.
            QueryOperation();
            //获取自动刷新设置
            GetAutoRefreshFlag();
            //根据设置装入自动刷新操作
            TimerAutoRefresh.Enabled = bAutoRefreshFlag;
            // The interval is stored in minutes and converted to milliseconds, so 2 gives 120000,
            // and with 0 the timer keeps its previous interval; the result of GetAutoRefreshFlag
            // is not checked, so without a settings row the fields keep their current values,
            // false and 0 at first.
            if (iRefreshInterval > 0)
                TimerAutoRefresh.Interval = iRefreshInterval * 1000 * 60;
        }
        /// <summary>
        /// 装入操作,该方法用于装入查询后的返回表
        /// </summary>
        /// <param name="dtData">返回表</param>
        private void ListViewLoad(DataTable dtData)
        {
            // The list is cleared first, so an empty table leaves it empty; each row must have
            // MsgID, Sender, MsgName and MsgDate columns, which fill the four column headers in
            // that order.
            lvTask.Items.Clear();
            //进行装入新数据
            foreach (DataRow dr in dtData.Rows)
            {
                ListViewItem lvi = new ListViewItem(dr["MsgID"].ToString().Trim());
                lvi.SubItems.Add(dr["Sender"].ToString().Trim());
                lvi.SubItems.Add(dr["MsgName"].ToString().Trim());
                lvi.SubItems.Add(dr["MsgDate"].ToString().Trim());
                lvTask.Items.Add(lvi);
            }
        }
        /// <summary>
        /// 查询操作,该方法根据给定条件表QueryTable表进行查询操作
        /// </summary>
        private void QueryOperation()
        {
            // QueryCondition must already be set, and each caller here sets it before calling; the
            // service receives a copy, so the stored filter cannot be changed through the request.
            AccessDataSet accessDataSet=new AccessDataSet();
            //根据Table中的标识保存结构文件创建查询数据集

            DataSet dsQuery = accessDataSet.CreatInDataSet("TaskCenter_QueryCondition");
            //定义一个输出数据集用于返回数据
            DataSet sOutDs = new DataSet();
            //增加查询条件                
            dsQuery.Tables.Add(QueryCondition.Copy());
            //调用查询
            if (StaticVariable.sZENLEREXWebService.Execute(dsQuery, out sOutDs))
            {
                // The copy kept in QueryReturnTable feeds the edit dialog, while the original
                // table is loaded into the list.
                DataTable dtShowData = sOutDs.Tables["ReturnTable"];
                QueryReturnTable = dtShowData.Copy();
                ListViewLoad(dtShowData);//装入数据
            }


        }

        #endregion

        #region 刷新参数
        /// <summary>
        /// 设置自动刷新方式
        /// </summary>
        /// <returns></returns>
        private bool GetAutoRefreshFlag()
        {//获取当前用户的发送对象情况，并设置自动刷新方式
            // The request keyed "TaskCenter_GetRefreshFlag" carries a single UserCode condition
            // for the current user.
            DataTable QueryCondition = new DataTable("QueryCondition");
            QueryCondition.Columns.Add("Name");//访问条件
            QueryCondition.Columns.Add("Value");//访问条件值

            DataRow NewQueryConditionRow = QueryCondition.NewRow();
            NewQueryConditionRow["Name"] = "UserCode";
            NewQueryConditionRow["Value"] = StaticVariable.OperationUserCode;
            QueryCondition.Rows.Add(NewQueryConditionRow);

            AccessDataSet accessDataSet=new AccessDataSet();
            DataSet dsGetRefreshFlag = accessDataSet.CreatInDataSet("TaskCenter_GetRefreshFlag");
            dsGetRefreshFlag.Tables.Add(QueryCondition);

            DataSet sOutDs = new DataSet();
            if (StaticVariable.sZENLEREXWebService.Execute(dsGetRefreshFlag, out sOutDs))
            {
                if (sOutDs.Tables["ReturnTable"].Rows.Count > 0)
                {
                    // Both fields come from the first returned row and are cast directly, so
                    // AutoRefreshFlag must hold a bool and RefreshInterval an int; when no row is
                    // returned the fields keep their previous values.
                    bAutoRefreshFlag = (bool)sOutDs.Tables["ReturnTable"].Rows[0]["AutoRefreshFlag"];
                    iRefreshInterval = (int)sOutDs.Tables["ReturnTable"].Rows[0]["RefreshInterval"];
                    return true;
                }
                else
                    return false;
            }
            else
            {
                // The error is shown here, so callers only need to act on the false result.
                MessageWindow.Show(sOutDs.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        #endregion
    }
}
