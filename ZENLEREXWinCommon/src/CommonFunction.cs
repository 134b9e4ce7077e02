/*
 * Helpers shared by the Windows client for hierarchical code parsing, recursive lookup of controls
 * and tree nodes, parsing of delimited name/value strings, rounding decimals to precisions held in
 * StaticVariable, spelling amounts in Chinese capital numerals, producing pinyin initials, loading
 * embedded resources, checking menu permissions through the web service, reading registration
 * data, and reading processor ids. GetParentCode is an instance method; the rest are static and
 * keep no state of their own, reading only StaticVariable settings. Private helpers do the
 * recursive searches and the byte-offset substring work behind ChangeMoneyToChinese.
 */
namespace ZENLEREX.Win.Common {
    using System;
    using System.Data;
    using System.IO;
    using System.Security;
    using System.Security.Cryptography;
    using System.Security.Permissions;
    using System.Web.Services;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Drawing;
    using System.Text;
    using System.Reflection;
    using System.Xml;
    using System.Management;

    public class CommonFunction
    {
        #region 构造函数
        public CommonFunction()
        {

        }
        #endregion

        #region 公共方法

        /// <summary>
        /// Each digit of CodeScheme is the length of one level's segment, and a code's level is
        /// found from its total length. With scheme "2233" the cumulative lengths are 2, 4, 7 and
        /// 10, so input "0101" has length 4, giving level 2 and parent "01". Returns false with an
        /// empty ErrorMessage when either argument is blank, and false with ErrorMessage set when
        /// the length matches no level.
        /// </summary>
        public bool GetParentCode(string InputCode, string CodeScheme, out string ParentCode, out int CodeLevel, out string ErrorMessage)
        {
            ParentCode = "";
            CodeLevel = 0;
            ErrorMessage = "";
            if (InputCode.Trim() == "" || CodeScheme.Trim() == "") return false;
            int nLevel = CodeScheme.Trim().Length;
            int[] nLength = new int[nLevel];
            int nTotalLength = 0;
            // short.Parse throws if the scheme holds anything but digits; each entry of nLength is
            // the end position of a level, not the segment length.
            for (int i = 0; i < nLevel; i++)
            {
                nTotalLength += short.Parse(CodeScheme.Trim().Substring(i, 1));
                nLength[i] = nTotalLength;
            }
            bool isFound = false;
            for (int nl = 0; nl < nLevel; nl++)
            {
                if (InputCode.Trim().Length == nLength[nl])
                {
                    isFound = true;
                    CodeLevel = nl + 1;
                    // A first-level code has no parent, so ParentCode stays empty for it.
                    if (nl != 0)
                        ParentCode = InputCode.Trim().Substring(0, nLength[nl - 1]);
                    break;
                }
            }
            if (!isFound)
            {
                ErrorMessage = "编码不符合编码规则！";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Depth-first, pre-order search of obj's descendants, returning the first control whose
        /// trimmed Name equals the trimmed ControlName; obj itself is never compared, only its
        /// children and their subtrees.
        /// </summary>
        public static Control FindControl(Control obj, string ControlName)
        {
            int nControl = obj.Controls.Count;
            for (int i = 0; i < nControl; i++)
            {
                Control objControl = GetRecursive(obj.Controls[i], ControlName);
                if (objControl != null)
                {
                    return objControl;
                }
            }
            return null;
        }
        /// <summary>
        /// Checks the node before its children, so a parent with a matching name hides any matching
        /// descendants.
        /// </summary>
        private static Control GetRecursive(Control obj, string ControlName)
        {
            if (ControlName.Trim() == obj.Name.Trim())
            {
                return obj;
            }
            else
            {
                int nControl = obj.Controls.Count;
                for (int i = 0; i < nControl; i++)
                {
                    Control objControl = GetRecursive(obj.Controls[i], ControlName);
                    if (objControl != null)
                    {
                        return objControl;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Searches every root node of the tree depth-first and returns the first node whose Tag,
        /// as a string, equals sKey exactly; null when nothing matches.
        /// </summary>
        public static TreeNode TreeCallRecursive(TreeView treeView, string sKey)
        {
            TreeNodeCollection nodes = treeView.Nodes;

            foreach (TreeNode treeNode in nodes)
            {
                TreeNode tn = TreeGetRecursive(treeNode, sKey);
                if (tn != null)
                    return tn;
            }
            return null;
        }

        /// <summary>
        /// Nodes with a null Tag are skipped but their children are still searched.
        /// </summary>
        private static TreeNode TreeGetRecursive(TreeNode treeNode, string sKey)
        {
            if (treeNode.Tag != null && treeNode.Tag.ToString() == sKey)
                return treeNode;
            else
            {
                foreach (TreeNode tn in treeNode.Nodes)
                {
                    TreeNode tno = TreeGetRecursive(tn, sKey);
                    if (tno != null)
                        return tno;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads a value from a "name=value;name=value" string: for "a=1;b=2" and name "b" it
        /// returns "2". The name comparison is exact and case-sensitive with no trimming, and an
        /// unknown name gives an empty string.
        /// </summary>
        public static string GetStringNameValue(string sName, string str)
        {
            if (sName.Trim() == "")
                return "";
            if (str.Trim() == "")
                return "";
            string[] tmpstr2;
            foreach (string s2 in str.Split(';'))
            {
                tmpstr2 = s2.Split('=');
                // Only the text between the first and second '=' is returned, so "a=1=2" yields
                // "1"; a matching entry must contain '=' or the index into tmpstr2 throws.
                if (sName == tmpstr2[0])
                    return tmpstr2[1];
            }
            return "";
        }
        /// <summary>
        /// Reads a value from a flat list that alternates names and values, such as "a,1,b,2" with
        /// ',' as the separator; asking for "b" returns "2".
        /// </summary>
        public static string GetStringNameValue(string sName, string str, char sListSeparator)
        {
            sName = "'" + sName + "'";
            if (sName.Trim() == "")
                return "";
            if (str.Trim() == "")
                return "";
            string[] tmpstr1;
            tmpstr1 = str.Split(sListSeparator);
            // Only even positions, the names, are wrapped in quotes, so a value that happens to
            // equal the requested name cannot match, because the quoted sName is compared against
            // quoted names only.
            for (int i = 0; i < tmpstr1.Length; i++, i++)
                tmpstr1[i] = "'" + tmpstr1[i] + "'";

            // The element after a match is a value, which was never quoted, so it is returned as
            // stored.
            for (int j = 0; j < tmpstr1.Length; j++)
            {
                string sTemp = tmpstr1[j];
                if (sName == sTemp)
                    return tmpstr1[j + 1];
            }
            return "";
        }
        /// <summary>
        /// Acts as a membership test: returns the trimmed sValue when it equals one of the
        /// separated elements of the trimmed str, otherwise an empty string. The elements
        /// themselves are not trimmed, so spaces around separators prevent a match.
        /// </summary>
        public static string GetStringValue(string sValue, string str, char sListSeparator)
        {
            sValue = sValue.Trim();
            str = str.Trim();
            if (sValue == "") return "";
            if (str == "") return "";
            string[] tmpstr;
            tmpstr = str.Split(sListSeparator);
            for (int i = 0; i < tmpstr.Length; i++)
            {
                if (tmpstr[i] == sValue) return tmpstr[i];
            }

            return string.Empty;
        }

        /// <summary>
        /// Rounds by formatting to a fixed number of decimal places and parsing back. With
        /// NumberDecimalDigits set to 2, the format is "##0.00" and 3.14159 becomes 3.14. The
        /// format has no group separators, and ToString and Parse both use the current culture, so
        /// the text parses back. UnitPriceDeci and MoneyDeci work the same way with their own
        /// StaticVariable precisions.
        /// </summary>
        public static Decimal NumberDeci(decimal dValue)
        {
            return decimal.Parse(dValue.ToString("##0." + new string('0', StaticVariable.NumberDecimalDigits)));
        }
        public static Decimal UnitPriceDeci(decimal dValue)
        {
            return decimal.Parse(dValue.ToString("##0." + new string('0', StaticVariable.UnitPriceDecimalDigits)));
        }
        public static Decimal MoneyDeci(decimal dValue)
        {
            return decimal.Parse(dValue.ToString("##0." + new string('0', StaticVariable.MoneyDecimalDigits)));
        }

        /// <summary>
        /// Spells an amount in Chinese capital numerals with units, e.g. 123.45 gives 壹佰贰拾叁元肆角伍分
        /// and 100 gives 壹佰元整. Each digit is looked up in tmpStr1 and its place unit in tmpStr2,
        /// walking from the highest place down to 分.
        /// </summary>
        public static string ChangeMoneyToChinese(decimal MoneyValue)
        {
            string tmpStr1 = "";
            string tmpStr2 = "";
            string tmpStr3 = "";
            string tmpStr4 = "";

            int tmpLength = 0;
            int tmpMoneyTemp = 0;
            int tmpMoneyValue = 0;

            int i = 0;

            tmpStr1 = "壹贰叁肆伍陆柒捌玖";
            tmpStr2 = "分角元拾佰仟万拾佰仟亿拾佰仟";
            // "###.00" rounds to two decimals and drops leading zeros, so 0.5 formats as ".50".
            tmpStr3 = MoneyValue.ToString("###.00");
            tmpLength = tmpStr3.Length;

            // tmpStr2 has twelve places from 元 up to 仟亿; formatted text of 16 or more characters
            // would need a thirteenth integer digit. Amounts below one fen give an empty string.
            if (tmpLength >= 16 || MoneyValue < 0.01m)
                return "";
            else
            {
                tmpStr3 = tmpStr3.Replace(".", "");
                tmpLength = tmpLength - 1;
                // SubStringByte works in UTF-16 byte offsets, two bytes per character, so the odd
                // value 2n-1 minus one is the byte offset of character n-1. For "12345", five
                // digits, tmpMoneyTemp is 9, offset 8, character index 4, which is 佰; digit d
                // likewise maps to byte offset 2d-2 in tmpStr1.
                tmpMoneyTemp = tmpLength * 2 - 1;
                tmpMoneyValue = int.Parse(tmpStr3.Substring(0, 1)) * 2 - 1;
                if (tmpLength == 3 && tmpMoneyValue < 0)
                    tmpStr4 = "";
                else if (tmpMoneyValue > 0)
                    tmpStr4 = CommonFunction.SubStringByte(tmpStr1, tmpMoneyValue - 1, 2) + CommonFunction.SubStringByte(tmpStr2, tmpMoneyTemp - 1, 2);

                // From here, each step to the next digit lowers tmpMoneyTemp by 2, moving one
                // place down in tmpStr2; the value 1 marks the 分 place.
                i = 2;
                tmpMoneyTemp = tmpMoneyTemp - 2;

                bool isEnd = true;
                while (i <= tmpLength && isEnd != false)
                {
                    tmpMoneyValue = int.Parse(tmpStr3.Substring(i - 1, 1)) * 2 - 1;
                    if (tmpMoneyValue > 0)
                    {
                        tmpStr4 = tmpStr4 + CommonFunction.SubStringByte(tmpStr1, tmpMoneyValue - 1, 2) + CommonFunction.SubStringByte(tmpStr2, tmpMoneyTemp - 1, 2);
                        i = i + 1;
                        tmpMoneyTemp = tmpMoneyTemp - 2;
                    }
                    else
                    {
                        // A run of zeros is consumed here. Zeros themselves are not spelled, but
                        // the 元, 万 and 亿 units are still written when the run crosses them. A
                        // single 零 is added when the run ends before a nonzero digit, and reaching
                        // 分 inside the run ends the text with 整.
                        int j = 0;
                        while (tmpMoneyValue < 0)
                        {
                            // j is reset for each zero run and only counts when the amount has at
                            // least 11 digits and the place is below 亿. For 100000000.00 the run
                            // starting under 亿 reaches 万 with j at 4, so 万 is left out and the
                            // result is 壹亿元整.
                            if (tmpLength >= 11 && tmpMoneyTemp < 21)
                                j++;

                            if (tmpMoneyTemp == 5 || (tmpMoneyTemp == 13 && j <= 3) || tmpMoneyTemp == 21)
                                tmpStr4 = tmpStr4 + CommonFunction.SubStringByte(tmpStr2, tmpMoneyTemp - 1, 2);

                            if (tmpMoneyTemp == 1)
                            {
                                tmpStr4 = tmpStr4 + "整";
                                isEnd = false;
                                break;
                            }

                            i = i + 1;
                            tmpMoneyTemp = tmpMoneyTemp - 2;
                            // The digit read here decides whether the zero run continues; a
                            // nonzero digit falls through to the outer loop, which spells it with
                            // its unit.
                            tmpMoneyValue = int.Parse(tmpStr3.Substring(i - 1, 1)) * 2 - 1;
                            if (tmpMoneyValue < 0)
                            { }
                            else if (tmpLength == 3)
                                tmpStr4 = tmpStr4 + "零";
                            else
                                tmpStr4 = tmpStr4 + "零";
                        }
                    }
                }

                // Both positions are one-based so that 0 means absent. When an amount has both
                // yuan and jiao, the first 零 after 元 is removed: 1000.50 is first built as 壹仟元零伍角整
                // and ends as 壹仟元伍角整.
                int isYuan = tmpStr4.IndexOf("元", 0) + 1;
                int isJiao = tmpStr4.IndexOf("角", 0) + 1;

                if (isYuan != 0 && isJiao != 0)
                {
                    int haveZero = tmpStr4.IndexOf("零", isYuan);
                    if (haveZero != -1)
                        tmpStr4 = tmpStr4.Remove(haveZero, 1);
                }

                return tmpStr4;
            }
        }

        /// <summary>
        /// Returns up to Length characters from Start, trimming the length at the end of the string
        /// and giving an empty string when Start is past the end.
        /// </summary>
        private static string SubStringAll(string Source, int Start, int Length)
        {
            string tempStr = "";

            if (Start >= Source.Length)
                tempStr = "";
            else
            {
                if (Start + Length > Source.Length)
                    Length = Source.Length - Start;
                tempStr = Source.Substring(Start, Length);
            }

            return tempStr;
        }
        /// <summary>
        /// Start and Length are byte counts in the UTF-16 form of Source, which is how
        /// ChangeMoneyToChinese addresses one character with a length of 2 at an even offset.
        /// </summary>
        private static string SubStringByte(string Source, int Start, int Length)
        {
            UnicodeEncoding unicode = new UnicodeEncoding();
            byte[] srcBytes = unicode.GetBytes(Source);
            string tempStr = "";

            if (Start >= srcBytes.Length)
                tempStr = "";
            else
            {
                if (Start + Length > srcBytes.Length)
                    Length = Source.Length - Start;
                tempStr = unicode.GetString(srcBytes, Start, Length);
            }

            return tempStr;
        }

        /// <summary>
        /// iconName must be the full manifest resource name in the assembly that defines
        /// assemblyType. The stream is left open, and the Icon is built from it.
        /// </summary>
        public static Icon LoadIcon(Type assemblyType, string iconName)
        {
            Assembly a = Assembly.GetAssembly(assemblyType);
            Stream s = a.GetManifestResourceStream(iconName);
            return new Icon(s);

        }

        /// <summary>
        /// Loads an embedded bitmap. When makeTransparent is set, the color of the pixel at
        /// transparentPixel becomes transparent everywhere in the image, so that point must lie
        /// inside the image.
        /// </summary>
        public static System.Drawing.Bitmap LoadBitmap(Type assemblyType, string imageName, bool makeTransparent, System.Drawing.Point transparentPixel)
        {
            Assembly a = Assembly.GetAssembly(assemblyType);
            Stream s = a.GetManifestResourceStream(imageName);
            Bitmap b = new Bitmap(s);
            if (makeTransparent)
            {
                Color c = b.GetPixel(transparentPixel.X, transparentPixel.Y);
                b.MakeTransparent(c);
            }

            return b;
        }
        public static bool Security(string sMenuIndex)
        {
            return Security(sMenuIndex, true);
        }
        /// <summary>
        /// Asks the server whether the current operator may use the menu item sMenuIndex. The
        /// one-argument overload always shows the server's message on refusal; passing false
        /// returns quietly.
        /// </summary>
        public static bool Security(string sMenuIndex, bool bMessage)
        {
            string UserCode = StaticVariable.OperationUserCode; ;

            AccessDataSet sItem = new AccessDataSet();
            DataSet dsSrc;
            DataSet dsSet;

            // The request DataSet carries one InParameter row with the operator code from
            // StaticVariable and the menu index.
            dsSrc = sItem.CreatInDataSet("Security_Execute");
            DataTable dtabInParameter = new DataTable("InParameter");
            dtabInParameter.Columns.Add("UserCode");
            dtabInParameter.Columns.Add("MenuIndex");

            DataRow dr = dtabInParameter.NewRow();
            dr["UserCode"] = UserCode;
            dr["MenuIndex"] = sMenuIndex;

            dtabInParameter.Rows.Add(dr);

            dsSrc.Tables.Add(dtabInParameter);
            dsSet = new DataSet();

            // On failure the result DataSet is expected to hold an "Exception" table whose first
            // row's Message is shown to the user.
            bool RetVal = StaticVariable.sZENLEREXWebService.Execute(dsSrc, out dsSet);
            if (!RetVal)
            {
                if (bMessage)
                    MessageWindow.Show(dsSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),
                        StaticVariable.MessageBoxTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds uppercase pinyin initials for a string, one character at a time. Characters are
        /// classified by the first byte of their encoding in the system's default ANSI code page,
        /// so results depend on that code page.
        /// </summary>
        public static string GetFirstLetter(string hz)
        {
            if (hz == string.Empty) return string.Empty;

            string zfstr = "CJWGNSPGCGNESYPBTYYZDXYKYGTDJNNJQMBSGZSCYJSYYQPGKBZGYCYWJKGKLJSWKPJQHYTWDDZLSGMRYPYWWCCKZNKYDGTTNGJEYKKZYTCJNMCYLQLYPYQFQRPZSLWBTGKJFYXJWZLTBNCXJJJJZXDTTSQZYCDXXHGCKBPHFFSSWYBGMXLPBYLLLHLXSPZMYJHSOJNGHDZQYKLGJHSGQZHXQGKEZZWYSCSCJXYEYXADZPMDSSMZJZQJYZCDJZWQJBDZBXGZNZCPWHKXHQKMWFBPBYDTJZZKQHYLYGXFPTYJYYZPSZLFCHMQSHGMXXSXJJSDCSBBQBEFSJYHWWGZKPYLQBGLDLCCTNMAYDDKSSNGYCSGXLYZAYBNPTSDKDYLHGYMYLCXPYCJNDQJWXQXFYYFJLEJBZRXCCQWQQSBNKYMGPLBMJRQCFLNYMYQMSQTRBCJTHZTQFRXQHXMJJCJLXQGJMSHZKBSWYEMYLTXFSYDSGLYCJQXSJNQBSCTYHBFTDCYZDJWYGHQFRXWCKQKXEBPTLPXJZSRMEBWHJLBJSLYYSMDXLCLQKXLHXJRZJMFQHXHWYWSBHTRXXGLHQHFNMNYKLDYXZPWLGGTMTCFPAJJZYLJTYANJGBJPLQGDZYQYAXBKYSECJSZNSLYZHZXLZCGHPXZHZNYTDSBCJKDLZAYFMYDLEBBGQYZKXGLDNDNYSKJSHDLYXBCGHXYPKDJMMZNGMMCLGWZSZXZJFZNMLZZTHCSYDBDLLSCDDNLKJYKJSYCJLKOHQASDKNHCSGANHDAASHTCPLCPQYBSDMPJLPCJOQLCDHJJYSPRCHNWJNLHLYYQYYWZPTCZGWWMZFFJQQQQYXACLBHKDJXDGMMYDJXZLLSYGXGKJRYWZWYCLZMSSJZLDBYDCFCXYHLXCHYZJQSFQAGMNYXPFRKSSBJLYXYSYGLNSCMHCWWMNZJJLXXHCHSYDSTTXRYCYXBYHCSMXJSZNPWGPXXTAYBGAJCXLYSDCCWZOCWKCCSBNHCPDYZNFCYYTYCKXKYBSQKKYTQQXFCWCHCYKELZQBSQYJQCCLMTHSYWHMKTLKJLYCXWHEQQHTQHZPQSQSCFYMMDMGBWHWLGSSLYSDLMLXPTHMJHWLJZYHZJXHTXJLHXRSWLWZJCBXMHZQXSDZPMGFCSGLSXYMJSHXPJXWMYQKSMYPLRTHBXFTPMHYXLCHLHLZYLXGSSSSTCLSLDCLRPBHZHXYYFHBBGDMYCNQQWLQHJJZYWJZYEJJDHPBLQXTQKWHLCHQXAGTLXLJXMSLXHTZKZJECXJCJNMFBYCSFYWYBJZGNYSDZSQYRSLJPCLPWXSDWEJBJCBCNAYTWGMPAPCLYQPCLZXSBNMSGGFNZJJBZSFZYNDXHPLQKZCZWALSBCCJXJYZGWKYPSGXFZFCDKHJGXDLQFSGDSLQWZKXTMHSBGZMJZRGLYJBPMLMSXLZJQQHZYJCZYDJWBMJKLDDPMJEGXYHYLXHLQYQHKYCWCJMYYXNATJHYCCXZPCQLBZWWYTWBQCMLPMYRJCCCXFPZNZZLJPLXXYZTZLGDLDCKLYRZZGQTGJHHHJLJAXFGFJZSLCFDQZLCLGJDJCSNCLLJPJQDCCLCJXMYZFTSXGCGSBRZXJQQCTZHGYQTJQQLZXJYLYLBCYAMCSTYLPDJBYREGKLZYZHLYSZQLZNWCZCLLWJQJJJKDGJZOLBBZPPGLGHTGZXYGHZMYCNQSYCYHBHGXKAMTXYXNBSKYZZGJZLQJDFCJXDYGJQJJPMGWGJJJPKQSBGBMMCJSSCLPQPDXCDYYKYFCJDDYYGYWRHJRTGZNYQLDKLJSZZGZQZJGDYKSHPZMTLCPWNJAFYZDJCNMWESCYGLBTZCGMSSLLYXQSXSBSJSBBSGGHFJLWPMZJNLYYWDQSHZXTYYWHMCYHYWDBXBTLMSYYYFSXJCSDXXLHJHFSSXZQHFZMZCZTQCXZXRTTDJHNNYZQQMNQDMMGYYDXMJGDHCDYZBFFALLZTDLTFXMXQZDNGWQDBDCZJDXBZGSQQDDJCMBKZFFXMKDMDSYYSZCMLJDSYNSPRSKMKMPCKLGDBQTFZSWTFGGLYPLLJZHGJJGYPZLTCSMCNBTJBQFKTHBYZGKPBBYMTTSSXTBNPDKLEYCJNYCDYKZDDHQHSDZSCTARLLTKZLGECLLKJLQJAQNBDKKGHPJTZQKSECSHALQFMMGJNLYJBBTMLYZXDCJPLDLPCQDHZYCBZSCZBZMSLJFLKRZJSNFRGJHXPDHYJYBZGDLQCSEZGXLBLGYXTWMABCHECMWYJYZLLJJYHLGBDJLSLYGKDZPZXJYYZLWCXSZFGWYYDLYHCLJSCMBJHBLYZLYCBLYDPDQYSXQZBYTDKYXJYYCNRJMDJGKLCLJBCTBJDDBBLBLCZQRPXJCGLZCSHLTOLJNMDDDLNGKAQHQHJGYKHEZNMSHRPHQQJCHGMFPRXHJGDYCHGHLYRZQLCYQJNZSQTKQJYMSZSWLCFQQQXYFGGYPTQWLMCRNFKKFSYYLQBMQAMMMYXCTPSHCPTXXZZSMPHPSHMCLMLDQFYQXSZYJDJJZZHQPDSZGLSTJBCKBXYQZJSGPSXQZQZRQTBDKYXZKHHGFLBCSMDLDGDZDBLZYYCXNNCSYBZBFGLZZXSWMSCCMQNJQSBDQSJTXXMBLTXZCLZSHZCXRQJGJYLXZFJPHYMZQQYDFQJJLZZNZJCDGZYGCTXMZYSCTLKPHTXHTLBJXJLXSCDQXCBBTJFQZFSLTJBTKQBXXJJLJCHCZDBZJDCZJDCPRNPQCJPFCZLCLZXZDMXMPHJSGZGSZZQJYLWTJPFSYASMCJBTZKYCWMYTCSJJLJCQLWZMALBXYFBPNLSFHTGJWEJJXXGLLJSTGSHJQLZFKCGNNDSZFDEQFHBSAQTGLLBXMMYGSZLDYDQMJJRGBJTKGDHGKBLQKBDMBYLXWCXYTTYBKMRTJZXQJBHLMHMJJZMQASLDCYXYQDLQCAFYWYXQHZMD",
                   clststr = "亍丌兀丐廿卅丕亘丞鬲孬噩丨禺丿匕乇夭爻卮氐囟胤馗毓睾鼗丶亟鼐乜乩亓芈孛啬嘏仄厍厝厣厥厮靥赝匚叵匦匮匾赜卦卣刂刈刎刭刳刿剀剌剞剡剜蒯剽劂劁劐劓冂罔亻仃仉仂仨仡仫仞伛仳伢佤仵伥伧伉伫佞佧攸佚佝佟佗伲伽佶佴侑侉侃侏佾佻侪佼侬侔俦俨俪俅俚俣俜俑俟俸倩偌俳倬倏倮倭俾倜倌倥倨偾偃偕偈偎偬偻傥傧傩傺僖儆僭僬僦僮儇儋仝氽佘佥俎龠汆籴兮巽黉馘冁夔勹匍訇匐凫夙兕亠兖亳衮袤亵脔裒禀嬴蠃羸冫冱冽冼凇冖冢冥讠讦讧讪讴讵讷诂诃诋诏诎诒诓诔诖诘诙诜诟诠诤诨诩诮诰诳诶诹诼诿谀谂谄谇谌谏谑谒谔谕谖谙谛谘谝谟谠谡谥谧谪谫谮谯谲谳谵谶卩卺阝阢阡阱阪阽阼陂陉陔陟陧陬陲陴隈隍隗隰邗邛邝邙邬邡邴邳邶邺邸邰郏郅邾郐郄郇郓郦郢郜郗郛郫郯郾鄄鄢鄞鄣鄱鄯鄹酃酆刍奂劢劬劭劾哿勐勖勰叟燮矍廴凵凼鬯厶弁畚巯坌垩垡塾墼壅壑圩圬圪圳圹圮圯坜圻坂坩垅坫垆坼坻坨坭坶坳垭垤垌垲埏垧垴垓垠埕埘埚埙埒垸埴埯埸埤埝堋堍埽埭堀堞堙塄堠塥塬墁墉墚墀馨鼙懿艹艽艿芏芊芨芄芎芑芗芙芫芸芾芰苈苊苣芘芷芮苋苌苁芩芴芡芪芟苄苎芤苡茉苷苤茏茇苜苴苒苘茌苻苓茑茚茆茔茕苠苕茜荑荛荜茈莒茼茴茱莛荞茯荏荇荃荟荀茗荠茭茺茳荦荥荨茛荩荬荪荭荮莰荸莳莴莠莪莓莜莅荼莶莩荽莸荻莘莞莨莺莼菁萁菥菘堇萘萋菝菽菖萜萸萑萆菔菟萏萃菸菹菪菅菀萦菰菡葜葑葚葙葳蒇蒈葺蒉葸萼葆葩葶蒌蒎萱葭蓁蓍蓐蓦蒽蓓蓊蒿蒺蓠蒡蒹蒴蒗蓥蓣蔌甍蔸蓰蔹蔟蔺蕖蔻蓿蓼蕙蕈蕨蕤蕞蕺瞢蕃蕲蕻薤薨薇薏蕹薮薜薅薹薷薰藓藁藜藿蘧蘅蘩蘖蘼廾弈夼奁耷奕奚奘匏尢尥尬尴扌扪抟抻拊拚拗拮挢拶挹捋捃掭揶捱捺掎掴捭掬掊捩掮掼揲揸揠揿揄揞揎摒揆掾摅摁搋搛搠搌搦搡摞撄摭撖摺撷撸撙撺擀擐擗擤擢攉攥攮弋忒甙弑卟叱叽叩叨叻吒吖吆呋呒呓呔呖呃吡呗呙吣吲咂咔呷呱呤咚咛咄呶呦咝哐咭哂咴哒咧咦哓哔呲咣哕咻咿哌哙哚哜咩咪咤哝哏哞唛哧唠哽唔哳唢唣唏唑唧唪啧喏喵啉啭啁啕唿啐唼唷啖啵啶啷唳唰啜喋嗒喃喱喹喈喁喟啾嗖喑啻嗟喽喾喔喙嗪嗷嗉嘟嗑嗫嗬嗔嗦嗝嗄嗯嗥嗲嗳嗌嗍嗨嗵嗤辔嘞嘈嘌嘁嘤嘣嗾嘀嘧嘭噘嘹噗嘬噍噢噙噜噌噔嚆噤噱噫噻噼嚅嚓嚯囔囗囝囡囵囫囹囿圄圊圉圜帏帙帔帑帱帻帼帷幄幔幛幞幡岌屺岍岐岖岈岘岙岑岚岜岵岢岽岬岫岱岣峁岷峄峒峤峋峥崂崃崧崦崮崤崞崆崛嵘崾崴崽嵬嵛嵯嵝嵫嵋嵊嵩嵴嶂嶙嶝豳嶷巅彳彷徂徇徉後徕徙徜徨徭徵徼衢彡犭犰犴犷犸狃狁狎狍狒狨狯狩狲狴狷猁狳猃狺狻猗猓猡猊猞猝猕猢猹猥猬猸猱獐獍獗獠獬獯獾舛夥飧夤夂饣饧饨饩饪饫饬饴饷饽馀馄馇馊馍馐馑馓馔馕庀庑庋庖庥庠庹庵庾庳赓廒廑廛廨廪膺忄忉忖忏怃忮怄忡忤忾怅怆忪忭忸怙怵怦怛怏怍怩怫怊怿怡恸恹恻恺恂恪恽悖悚悭悝悃悒悌悛惬悻悱惝惘惆惚悴愠愦愕愣惴愀愎愫慊慵憬憔憧憷懔懵忝隳闩闫闱闳闵闶闼闾阃阄阆阈阊阋阌阍阏阒阕阖阗阙阚丬爿戕氵汔汜汊沣沅沐沔沌汨汩汴汶沆沩泐泔沭泷泸泱泗沲泠泖泺泫泮沱泓泯泾洹洧洌浃浈洇洄洙洎洫浍洮洵洚浏浒浔洳涑浯涞涠浞涓涔浜浠浼浣渚淇淅淞渎涿淠渑淦淝淙渖涫渌涮渫湮湎湫溲湟溆湓湔渲渥湄滟溱溘滠漭滢溥溧溽溻溷滗溴滏溏滂溟潢潆潇漤漕滹漯漶潋潴漪漉漩澉澍澌潸潲潼潺濑濉澧澹澶濂濡濮濞濠濯瀚瀣瀛瀹瀵灏灞宀宄宕宓宥宸甯骞搴寤寮褰寰蹇謇辶迓迕迥迮迤迩迦迳迨逅逄逋逦逑逍逖逡逵逶逭逯遄遑遒遐遨遘遢遛暹遴遽邂邈邃邋彐彗彖彘尻咫屐屙孱屣屦羼弪弩弭艴弼鬻屮妁妃妍妩妪妣妗姊妫妞妤姒妲妯姗妾娅娆姝娈姣姘姹娌娉娲娴娑娣娓婀婧婊婕娼婢婵胬媪媛婷婺媾嫫媲嫒嫔媸嫠嫣嫱嫖嫦嫘嫜嬉嬗嬖嬲嬷孀尕尜孚孥孳孑孓孢驵驷驸驺驿驽骀骁骅骈骊骐骒骓骖骘骛骜骝骟骠骢骣骥骧纟纡纣纥纨纩纭纰纾绀绁绂绉绋绌绐绔绗绛绠绡绨绫绮绯绱绲缍绶绺绻绾缁缂缃缇缈缋缌缏缑缒缗缙缜缛缟缡缢缣缤缥缦缧缪缫缬缭缯缰缱缲缳缵幺畿巛甾邕玎玑玮玢玟珏珂珑玷玳珀珉珈珥珙顼琊珩珧珞玺珲琏琪瑛琦琥琨琰琮琬琛琚瑁瑜瑗瑕瑙瑷瑭瑾璜璎璀璁璇璋璞璨璩璐璧瓒璺韪韫韬杌杓杞杈杩枥枇杪杳枘枧杵枨枞枭枋杷杼柰栉柘栊柩枰栌柙枵柚枳柝栀柃枸柢栎柁柽栲栳桠桡桎桢桄桤梃栝桕桦桁桧桀栾桊桉栩梵梏桴桷梓桫棂楮棼椟椠棹椤棰椋椁楗棣椐楱椹楠楂楝榄楫榀榘楸椴槌榇榈槎榉楦楣楹榛榧榻榫榭槔榱槁槊槟榕槠榍槿樯槭樗樘橥槲橄樾檠橐橛樵檎橹樽樨橘橼檑檐檩檗檫猷獒殁殂殇殄殒殓殍殚殛殡殪轫轭轱轲轳轵轶轸轷轹轺轼轾辁辂辄辇辋辍辎辏辘辚軎戋戗戛戟戢戡戥戤戬臧瓯瓴瓿甏甑甓攴旮旯旰昊昙杲昃昕昀炅曷昝昴昱昶昵耆晟晔晁晏晖晡晗晷暄暌暧暝暾曛曜曦曩贲贳贶贻贽赀赅赆赈赉赇赍赕赙觇觊觋觌觎觏觐觑牮犟牝牦牯牾牿犄犋犍犏犒挈挲掰搿擘耄毪毳毽毵毹氅氇氆氍氕氘氙氚氡氩氤氪氲攵敕敫牍牒牖爰虢刖肟肜肓肼朊肽肱肫肭肴肷胧胨胩胪胛胂胄胙胍胗朐胝胫胱胴胭脍脎胲胼朕脒豚脶脞脬脘脲腈腌腓腴腙腚腱腠腩腼腽腭腧塍媵膈膂膑滕膣膪臌朦臊膻臁膦欤欷欹歃歆歙飑飒飓飕飙飚殳彀毂觳斐齑斓於旆旄旃旌旎旒旖炀炜炖炝炻烀炷炫炱烨烊焐焓焖焯焱煳煜煨煅煲煊煸煺熘熳熵熨熠燠燔燧燹爝爨灬焘煦熹戾戽扃扈扉礻祀祆祉祛祜祓祚祢祗祠祯祧祺禅禊禚禧禳忑忐怼恝恚恧恁恙恣悫愆愍慝憩憝懋懑戆肀聿沓泶淼矶矸砀砉砗砘砑斫砭砜砝砹砺砻砟砼砥砬砣砩硎硭硖硗砦硐硇硌硪碛碓碚碇碜碡碣碲碹碥磔磙磉磬磲礅磴礓礤礞礴龛黹黻黼盱眄眍盹眇眈眚眢眙眭眦眵眸睐睑睇睃睚睨睢睥睿瞍睽瞀瞌瞑瞟瞠瞰瞵瞽町畀畎畋畈畛畲畹疃罘罡罟詈罨罴罱罹羁罾盍盥蠲钅钆钇钋钊钌钍钏钐钔钗钕钚钛钜钣钤钫钪钭钬钯钰钲钴钶钷钸钹钺钼钽钿铄铈铉铊铋铌铍铎铐铑铒铕铖铗铙铘铛铞铟铠铢铤铥铧铨铪铩铫铮铯铳铴铵铷铹铼铽铿锃锂锆锇锉锊锍锎锏锒锓锔锕锖锘锛锝锞锟锢锪锫锩锬锱锲锴锶锷锸锼锾锿镂锵镄镅镆镉镌镎镏镒镓镔镖镗镘镙镛镞镟镝镡镢镤镥镦镧镨镩镪镫镬镯镱镲镳锺矧矬雉秕秭秣秫稆嵇稃稂稞稔稹稷穑黏馥穰皈皎皓皙皤瓞瓠甬鸠鸢鸨鸩鸪鸫鸬鸲鸱鸶鸸鸷鸹鸺鸾鹁鹂鹄鹆鹇鹈鹉鹋鹌鹎鹑鹕鹗鹚鹛鹜鹞鹣鹦鹧鹨鹩鹪鹫鹬鹱鹭鹳疒疔疖疠疝疬疣疳疴疸痄疱疰痃痂痖痍痣痨痦痤痫痧瘃痱痼痿瘐瘀瘅瘌瘗瘊瘥瘘瘕瘙瘛瘼瘢瘠癀瘭瘰瘿瘵癃瘾瘳癍癞癔癜癖癫癯翊竦穸穹窀窆窈窕窦窠窬窨窭窳衤衩衲衽衿袂裆袷袼裉裢裎裣裥裱褚裼裨裾裰褡褙褓褛褊褴褫褶襁襦疋胥皲皴矜耒耔耖耜耠耢耥耦耧耩耨耱耋耵聃聆聍聒聩聱覃顸颀颃颉颌颍颏颔颚颛颞颟颡颢颥颦虍虔虬虮虿虺虼虻蚨蚍蚋蚬蚝蚧蚣蚪蚓蚩蚶蛄蚵蛎蚰蚺蚱蚯蛉蛏蚴蛩蛱蛲蛭蛳蛐蜓蛞蛴蛟蛘蛑蜃蜇蛸蜈蜊蜍蜉蜣蜻蜞蜥蜮蜚蜾蝈蜴蜱蜩蜷蜿螂蜢蝽蝾蝻蝠蝰蝌蝮螋蝓蝣蝼蝤蝙蝥螓螯螨蟒蟆螈螅螭螗螃螫蟥螬螵螳蟋蟓螽蟑蟀蟊蟛蟪蟠蟮蠖蠓蟾蠊蠛蠡蠹蠼缶罂罄罅舐竺竽笈笃笄笕笊笫笏筇笸笪笙笮笱笠笥笤笳笾笞筘筚筅筵筌筝筠筮筻筢筲筱箐箦箧箸箬箝箨箅箪箜箢箫箴篑篁篌篝篚篥篦篪簌篾篼簏簖簋簟簪簦簸籁籀臾舁舂舄臬衄舡舢舣舭舯舨舫舸舻舳舴舾艄艉艋艏艚艟艨衾袅袈裘裟襞羝羟羧羯羰羲籼敉粑粝粜粞粢粲粼粽糁糇糌糍糈糅糗糨艮暨羿翎翕翥翡翦翩翮翳糸絷綦綮繇纛麸麴赳趄趔趑趱赧赭豇豉酊酐酎酏酤酢酡酰酩酯酽酾酲酴酹醌醅醐醍醑醢醣醪醭醮醯醵醴醺豕鹾趸跫踅蹙蹩趵趿趼趺跄跖跗跚跞跎跏跛跆跬跷跸跣跹跻跤踉跽踔踝踟踬踮踣踯踺蹀踹踵踽踱蹉蹁蹂蹑蹒蹊蹰蹶蹼蹯蹴躅躏躔躐躜躞豸貂貊貅貘貔斛觖觞觚觜觥觫觯訾謦靓雩雳雯霆霁霈霏霎霪霭霰霾龀龃龅龆龇龈龉龊龌黾鼋鼍隹隼隽雎雒瞿雠銎銮鋈錾鍪鏊鎏鐾鑫鱿鲂鲅鲆鲇鲈稣鲋鲎鲐鲑鲒鲔鲕鲚鲛鲞鲟鲠鲡鲢鲣鲥鲦鲧鲨鲩鲫鲭鲮鲰鲱鲲鲳鲴鲵鲶鲷鲺鲻鲼鲽鳄鳅鳆鳇鳊鳋鳌鳍鳎鳏鳐鳓鳔鳕鳗鳘鳙鳜鳝鳟鳢靼鞅鞑鞒鞔鞯鞫鞣鞲鞴骱骰骷鹘骶骺骼髁髀髅髂髋髌髑魅魃魇魉魈魍魑飨餍餮饕饔髟髡髦髯髫髻髭髹鬈鬏鬓鬟鬣麽麾縻麂麇麈麋麒鏖麝麟黛黜黝黠黟黢黩黧黥黪黯鼢鼬鼯鼹鼷鼽鼾齄麼釘";

            byte[] array = new byte[2];
            string hzstr = "";
            for (int i = 0; i < hz.Length; i++)
            {
                array = System.Text.Encoding.Default.GetBytes(hz[i].ToString());
                // A first byte below 0xB0 means a non-Chinese character, which is copied through
                // unchanged and later uppercased.
                if (array[0] < 0xB0)
                    hzstr += hz[i];
                else if (array[0] >= 0xB0 && array[0] <= 0xD7)
                {
                    // Within 0xB0–0xD7 the character is compared, using culture-sensitive
                    // CompareTo, against the first character of each initial's block, from z down
                    // to a; the first boundary it reaches or passes gives its letter. There are no
                    // boundaries for i, u or v.
                    if (hz[i].ToString().CompareTo("匝") >= 0)
                        hzstr += "z";
                    else if (hz[i].ToString().CompareTo("压") >= 0)
                        hzstr += "y";
                    else if (hz[i].ToString().CompareTo("昔") >= 0)
                        hzstr += "x";
                    else if (hz[i].ToString().CompareTo("挖") >= 0)
                        hzstr += "w";
                    else if (hz[i].ToString().CompareTo("塌") >= 0)
                        hzstr += "t";
                    else if (hz[i].ToString().CompareTo("撒") >= 0)
                        hzstr += "s";
                    else if (hz[i].ToString().CompareTo("然") >= 0)
                        hzstr += "r";
                    else if (hz[i].ToString().CompareTo("期") >= 0)
                        hzstr += "q";
                    else if (hz[i].ToString().CompareTo("啪") >= 0)
                        hzstr += "p";
                    else if (hz[i].ToString().CompareTo("哦") >= 0)
                        hzstr += "o";
                    else if (hz[i].ToString().CompareTo("拿") >= 0)
                        hzstr += "n";
                    else if (hz[i].ToString().CompareTo("妈") >= 0)
                        hzstr += "m";
                    else if (hz[i].ToString().CompareTo("垃") >= 0)
                        hzstr += "l";
                    else if (hz[i].ToString().CompareTo("喀") >= 0)
                        hzstr += "k";
                    else if (hz[i].ToString().CompareTo("击") >= 0)
                        hzstr += "j";
                    else if (hz[i].ToString().CompareTo("哈") >= 0)
                        hzstr += "h";
                    else if (hz[i].ToString().CompareTo("噶") >= 0)
                        hzstr += "g";
                    else if (hz[i].ToString().CompareTo("发") >= 0)
                        hzstr += "f";
                    else if (hz[i].ToString().CompareTo("蛾") >= 0)
                        hzstr += "e";
                    else if (hz[i].ToString().CompareTo("搭") >= 0)
                        hzstr += "d";
                    else if (hz[i].ToString().CompareTo("擦") >= 0)
                        hzstr += "c";
                    else if (hz[i].ToString().CompareTo("芭") >= 0)
                        hzstr += "b";
                    else if (hz[i].ToString().CompareTo("啊") >= 0)
                        hzstr += "a";
                }
                else if (array[0] >= 0xD7)
                {
                    // Characters above 0xD7 are found in clststr, and the letter at the same index
                    // in zfstr is used; characters not in the table add nothing.
                    int iPos = clststr.IndexOf(hz[i].ToString(), 0);
                    if (iPos > 0)
                        hzstr += zfstr.Substring(iPos, 1);
                    else
                        iPos = 1;
                }
            }

            return hzstr.ToUpper();
        }

        /// <summary>
        /// Decodes StaticVariable.RegistrationInfo and returns the registered company name, or the
        /// default in sDesCoName when there is no registration or it cannot be read. bPrint chooses
        /// between the PrintCoName and CoName elements.
        /// </summary>
        public static string Decrypto(bool bPrint)
        {
            string sDesCoName = "试用版";
            try
            {
                string sDesRegistrationInfo = StaticVariable.RegistrationInfo;
                if (sDesRegistrationInfo == string.Empty) return sDesCoName;

                string sKey = "INNER_KEY_PLACEHOLDER";
                byte[] btKey = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                byte[] btIv = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                // The registration text is Base64 of DES-encrypted XML; DES.Create uses CBC mode
                // with PKCS7 padding by default.
                byte[] inputValue = Convert.FromBase64String(sDesRegistrationInfo);
                MemoryStream stream = new MemoryStream(inputValue, 0, inputValue.Length);

                DES des = DES.Create();
                des.Key = btKey;
                des.IV = btIv;

                CryptoStream cs = new CryptoStream(stream, des.CreateDecryptor(), CryptoStreamMode.Read);
                StreamReader reader = new StreamReader(cs);

                string sPlainText = reader.ReadToEnd();
                XmlDocument xd = new XmlDocument();
                // Clearing XmlResolver stops the loaded XML from pulling in external resources.
                xd.XmlResolver = null;

                xd.LoadXml(sPlainText);
                XmlNode xNodeText = xd.SelectSingleNode("//InnerKey");
                // The decrypted XML must carry an InnerKey element equal to sKey before any name
                // in it is used.
                if (sKey != xNodeText.InnerText) return sDesCoName;

                // A blank name element keeps the default rather than returning an empty string.
                if (bPrint)
                {
                    xNodeText = xd.SelectSingleNode("//PrintCoName");
                    if (xNodeText.InnerText.Trim() != string.Empty)
                        sDesCoName = xNodeText.InnerText;
                }
                else
                {
                    xNodeText = xd.SelectSingleNode("//CoName");
                    if (xNodeText.InnerText.Trim() != string.Empty)
                        sDesCoName = xNodeText.InnerText;
                }
            }
            catch
            { }
            // Bad Base64, a padding error on decryption, malformed XML or a missing element all
            // land in the empty catch and yield the default name.
            return sDesCoName;
        }

        //获取CPU序列号代码
        public static string GetCPUSerialNumber()
        {
            //获取CPU序列号代码
            string strCpu = "SerialNumber={";
            string strCpu2 = "}";
            string cpuInfo = "";

            // Reads ProcessorId from every Win32_Processor instance through WMI.
            ManagementClass managementClass = new ManagementClass("Win32_Processor");
            ManagementObjectCollection managementCollection = managementClass.GetInstances();

            // With several processors the ids are joined with no separator between them; an
            // instance whose ProcessorId is null makes ToString throw.
            foreach (ManagementObject managementObject in managementCollection)
                cpuInfo += managementObject.Properties["ProcessorId"].Value.ToString(); //获取CPU序列号

            // The joined ids are wrapped as "SerialNumber={...}".
            return strCpu + cpuInfo + strCpu2;
        }

        #endregion
    }
}
