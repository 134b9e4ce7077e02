/*
 * Edits one system menu record in a code-scheme input form, either adding it or browsing and
 * modifying an existing one. On load, an existing or copied record is read through the
 * single-record query and shown in the input controls, and a new or copied record gets the code
 * supplied by the caller. Saving derives the parent code and level from the entered code. It then
 * copies the inputs into an insert or update request tagged with the system number and sends it to
 * the web service. After that it re-reads the saved row to refresh the caller's query data.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm.Design
{
	/// <summary>
	/// MenuSetEdit 的摘要说明。
	/// </summary>
	public class MenuSetEdit : FrmCodeSchemeInput
	{
    /// <summary>
    /// Set by the caller through SystemNumber and written into the SysNumber column of every insert
    /// or update request.
    /// </summary>
    private string _SystemNumber;
    /// <summary>
    /// Set through AutoCreatedCode and shown in the code box on load when adding or copying.
    /// </summary>
    private string _AutoCreatedCode;
		private System.ComponentModel.Container components = null;

		public MenuSetEdit()
		{
			// 该调用是 Windows 窗体设计器所必需的。
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CancelOperationButton
			// 
			this.CancelOperationButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelOperationButton.Name = "CancelOperationButton";
			this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
			// 
			// SaveButton
			// 
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			// 
			// MenuSetEdit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(217)), ((System.Byte)(231)));
			this.ClientSize = new System.Drawing.Size(392, 81);
			this.CodeInputObjectCode = "MenuCode";
			this.CodeLevelObjectCode = "CodeLevel";
			this.CodeSchemeCode = "MenuSet";
			this.CodeSchemeShowObjectCode = "ShowCodeScheme";
			this.InputControlsStylesCode = "MenuSet";
			this.Name = "MenuSetEdit";
			this.ParentCodeObjectCode = "ParentCode";
			this.QueryConditionObjectCode = "MenuCode";
			this.ServerInsertOperationObjectCode = "MenuSet_Insert";
			this.ServerQueryOperationObjectCode = "MenuSet_QueryOne";
			this.ServerUpdateOperationObjectCode = "MenuSet_Update";
			this.Text = "系统菜单";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MenuSetEdit_KeyUp);
			this.OperationStateChange += new System.EventHandler(this.Gy_MaterialEdit_OperationStateChange);
			this.Load += new System.EventHandler(this.Gy_MaterialEdit_Load);
			this.ResumeLayout(false);

		}
		#endregion

    #region 传入参数

    [DescriptionAttribute("系统号"), CategoryAttribute("新增")]
    public string SystemNumber 
    {
      set { _SystemNumber = value; }
    }

    [DescriptionAttribute("自动创建得的编码"), CategoryAttribute("新增")]
    public string AutoCreatedCode 
    {
      set { _AutoCreatedCode = value; }
    }

    #endregion

    #region 方法

    /// <summary>
    /// 初始实体
    /// </summary>
    private void Gy_MaterialEdit_Load(object sender, System.EventArgs e)
    {
      // Copy also loads the source record so its values fill the form; a failed read or a missing
      // record blocks further operation.
      if (this.OperationState == ZENLEREX.Data.ModeType.Browse || this.OperationState == ZENLEREX.Data.ModeType.Modify || this.Copy)
        if (!BrowseOperation())
          this.IsAllowOperation=false;   
      // A copy keeps the loaded values but replaces the loaded code with the one supplied by the
      // caller.
      if (this.OperationState == ZENLEREX.Data.ModeType.Add || this.Copy)
        ((MyInputText)this.FindControl(this.CodeInputObjectCode)).TextBoxText = _AutoCreatedCode;  
      // Runs last on load, fetching the scheme named by CodeSchemeCode and showing it in the
      // control named by CodeSchemeShowObjectCode.
      GetCodeScheme(this.CodeSchemeCode, this.CodeSchemeShowObjectCode);     
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <returns></returns>
    private bool SaveOperation()
    {
      // Generic input checks run first; nothing is sent to the service when they fail.
      if (!this.CommonlyInputDataValidity())
        return false;
        
      bool bSucceed = false;
      string ParentCode = null; 
      Int32 CodeLevel = 0;
      string ErrorString = null;
      DataSet dsBeforeInvoke=null;
      DataSet dsAfterInvoke = null;

      //取父编码和级别
      CommonFunction comFun = new CommonFunction();
      MyInputText mytext = (MyInputText)this.FindControl(this.CodeInputObjectCode);
      // The trimmed code is checked against the code scheme and split into parent code and level,
      // which are written into their own input controls so CommonlyInputGetData copies them into
      // the request with the other fields.
      if (comFun.GetParentCode(mytext.TextBoxText.Trim(), this.CodeScheme, out ParentCode, out CodeLevel, out ErrorString))
      {
        ((MyInputText)this.FindControl(this.ParentCodeObjectCode)).TextBoxText = ParentCode;
        ((MyInputText)this.FindControl(this.CodeLevelObjectCode)).TextBoxText = CodeLevel.ToString();
      }
      else
      {
        // A code that does not fit the scheme shows the returned reason, puts focus back in the
        // code box and returns false.
        MessageWindow.Show(ErrorString, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        mytext.Focus();
        return bSucceed;
      }

      //数据处理
      if (this.OperationState == ZENLEREX.Data.ModeType.Add)
      {
        dsBeforeInvoke = new AccessDataSet().CreatInDataSet(this.ServerInsertOperationObjectCode);
        this.CommonlyInputGetData(dsBeforeInvoke); //将界面输入数据复制到调用Server方法的InDataSet中
      }
      if (this.OperationState == ZENLEREX.Data.ModeType.Modify)
      {
        dsBeforeInvoke = new AccessDataSet().CreatInDataSet(this.ServerUpdateOperationObjectCode);
        this.CommonlyInputGetData(dsBeforeInvoke); //将界面输入数据复制到调用Server方法的InDataSet中
      }
      // SysNumber has no input control, so the column is added to the request's main table and
      // filled in its first row.
      dsBeforeInvoke.Tables[MainTableName].Columns.Add("SysNumber");
      dsBeforeInvoke.Tables[MainTableName].Rows[0]["SysNumber"] = this._SystemNumber;
      //执行新增/修改操作
      if (StaticVariable.sZENLEREXWebService.Execute(dsBeforeInvoke, out dsAfterInvoke))
      {
        //更新QueryData
        if (this.QueryData != null)
        {
          // The query condition is refreshed before the saved row is re-read, and the returned
          // main table is merged into the caller's QueryData; a failed re-read still counts the
          // save as done.
          this.UpdateQueryCondition();
          DataSet QueryOneResult;
          if (QueryOperation(this.ServerQueryOperationObjectCode, out QueryOneResult))
            this.UpdateQueryData(QueryOneResult.Tables[MainTableName]);
        }        
        bSucceed=true;
        MessageWindow.Show("保存完毕!", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      else
        MessageWindow.Show(dsAfterInvoke.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
      return bSucceed;
    }
    /// <summary>
    /// 浏览
    /// </summary>
    /// <returns></returns>
    private bool BrowseOperation()
    {
      DataSet OutDataSet;
      // Reads the record matching QueryCondition; zero rows means it no longer exists and is
      // reported as deleted by another user.
      if (QueryOperation(this.ServerQueryOperationObjectCode, out OutDataSet))
      {
        if (OutDataSet.Tables[MainTableName].Rows.Count == 0)
        {
          MessageWindow.Show("此记录已被其他用户删除,不能操作!", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }
        this.CommonlyInputBrowseData(OutDataSet);
        return true;
      }
      else
        return false;
    }

    /// <summary>
    /// 查询某条数据
    /// </summary>
    /// <param name="ObjectCode">查询一条数据Server调用关键词</param>
    /// <param name="OutDataSet">查询后后的结果集</param>
    /// <returns>true/false</returns>
    private bool QueryOperation(string ObjectCode, out DataSet OutDataSet)
    {
      OutDataSet = null;
      DataSet dsBeforeInvoke = new AccessDataSet().CreatInDataSet(ObjectCode);
      // QueryCondition is added to a fresh request on each call and removed by name on both paths,
      // because a DataTable can belong to only one DataSet and a later call could not add it
      // again.
      dsBeforeInvoke.Tables.Add(this.QueryCondition);

      if (StaticVariable.sZENLEREXWebService.Execute(dsBeforeInvoke, out OutDataSet))
      {
        dsBeforeInvoke.Tables.Remove("QueryCondition");
        dsBeforeInvoke=null;
        return true;
      }
      else
      {
        dsBeforeInvoke.Tables.Remove("QueryCondition");
        dsBeforeInvoke=null;
        // On failure the first row of the service's Exception table supplies the message shown.
        MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
    }

    #endregion   

    #region 事件方法

    private void SaveButton_Click(object sender, System.EventArgs e)
    {
      if (SaveOperation())
      {
        // After a successful add the form stays open in Add mode for another entry; a saved
        // modification closes the form.
        if(this.OperationState == ZENLEREX.Data.ModeType.Add)
          this.OperationState = ZENLEREX.Data.ModeType.Add;
        else
          this.Close();
      }    
    }

    private void CancelOperationButton_Click(object sender, System.EventArgs e)
    {
      this.Close();
    }

    private void Gy_MaterialEdit_OperationStateChange(object sender, EventArgs e)
    {
      // Browse mode is read-only, so saving is disabled whenever the state becomes Browse.
      if (this.OperationState == ZENLEREX.Data.ModeType.Browse)
        SaveButton.Enabled=false;
    }

    /// <summary>
    /// Escape closes the form without saving, like the cancel button.
    /// </summary>
    private void MenuSetEdit_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
        this.Close();
    }

    #endregion

	}
}
