/*
 * Looks up a registered object code on the shared service, then loads the assembly file named in
 * the reply and creates the class it names. It then either shows that class as a modal form or
 * calls the named public method on it. The request is an Object_QueryOneOperation dataset with one
 * ObjectCode condition row, and the registration is read from the BaseSetDataTable table of the
 * reply. Any exception along the way goes to an error box instead of propagating to the caller,
 * including a failed load, a missing type or a class that is not a Form.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.Consult
{
    /// <summary>
    /// ConsultEdit 的摘要说明。
    /// </summary>
    public class ConsultEdit
    {
        public ConsultEdit()
        {
        }

        /// <summary>
        /// 显示窗口
        /// </summary>
        public void Show(string sObjectCode)
        {
            DataSet vInStylesDataSet;
            DataTable tbParameter;
            DataRow row;
            DataSet vOutStylesDataSet = null;
            try
            {
                // A blank or whitespace-only code returns before any request is made. A null code
                // throws here and ends in the catch box.
                if (sObjectCode.Trim() == "")
                    return;
                vInStylesDataSet = new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet("Object_QueryOneOperation");
                tbParameter = new ZENLEREX.Win.Common.CreatorQueryConditionTable().Creator();
                row = tbParameter.NewRow();
                row["Name"] = "ObjectCode";
                row["Value"] = sObjectCode;
                tbParameter.Rows.Add(row);
                // The ObjectCode condition row reaches the service inside the request dataset, so
                // one Execute call carries both the operation and its parameter.
                vInStylesDataSet.Tables.Add(tbParameter);
                if (Common.StaticVariable.sZENLEREXWebService.Execute(vInStylesDataSet, out vOutStylesDataSet))
                {
                    if (vOutStylesDataSet.Tables["BaseSetDataTable"].Rows.Count == 0)
                    {
                        ZENLEREX.Win.Common.MessageWindow.Show(string.Concat("编码为:", sObjectCode, "的对象编码没有注册！"));
                        return;
                    }
                    DataRow vDataRow = vOutStylesDataSet.Tables["BaseSetDataTable"].Rows[0];
                    string vDLLFileName = vDataRow["DLLFileName"].ToString().Trim();
                    string vClassName = vDataRow["ClassName"].ToString().Trim();
                    string vFormMethod = vDataRow["Method"].ToString().Trim();
                    // If any of the three registration fields is blank, the method returns
                    // silently and shows no message.
                    if (vDLLFileName == "" || vClassName == "" || vFormMethod == "")
                        return;
                    Object[] vMethodArgs = new Object[0];
                    System.Reflection.Assembly vAssembly = System.Reflection.Assembly.LoadFrom(vDLLFileName); //加载并实例化DLL中的FORM
                    // The two true arguments make an unknown class name throw rather than return
                    // null, and match the name ignoring case.
                    Type vType = vAssembly.GetType(vClassName, true, true);
                    Object vInstance = Activator.CreateInstance(vType);
                    // The cast throws InvalidCastException when the class is not a Form, before
                    // any method is called on it.
                    Form vForm = (Form)vInstance;
                    if (vFormMethod == "ShowDialog")
                    {
                        vForm.ShowDialog();
                    }
                    else
                    {
                        // Any Method value other than ShowDialog is looked up as a public method
                        // and invoked with an empty argument array, so the method must take no
                        // parameters.
                        System.Reflection.MethodInfo vsMethodInfo = vType.GetMethod(vFormMethod);
                        vsMethodInfo.Invoke(vInstance, vMethodArgs);
                    }
                    vInStylesDataSet.Dispose();
                }
                else
                {
                    vInStylesDataSet.Dispose();
                    // On a failed Execute, the message shown comes from the first row of the
                    // Exception table in the reply dataset.
                    ZENLEREX.Win.Common.MessageWindow.Show(vOutStylesDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            catch (Exception E)
            {
                ZENLEREX.Win.Common.MessageWindow.Show(E.Message.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
