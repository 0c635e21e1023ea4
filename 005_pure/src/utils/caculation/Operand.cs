/*
 * Leaf values of a compiled formula. FindOperand reads either a braced variable name or a numeric
 * literal at a given offset. It keeps one Operand per name or literal in the shared dictionary, so
 * every occurrence in an expression points at the same object, which the data setter fills before
 * evaluation.
 */
using System.Collections.Generic;
using System.Text;

namespace pure.utils.caculation {
    /// <summary>
    /// 公式计算中的操作数节点
    /// </summary>
    internal class Operand {
        internal string name;

        internal double figure;

        internal bool boolean;

        internal bool isConst;
        internal OperandType type;

        /// <summary>
        /// 从表达式字符串中拆解出一个operand。如果运行中发现了不匹配的operand将会抛出一个FormatException
        /// </summary>
        /// <param name="exp">表达式字符串</param>
        /// <param name="prt">截取到表达式的哪个字符</param>
        /// <param name="parameterList">运算数集合</param>
        internal static Operand FindOperand(string exp, ref int prt,
            Dictionary<string, Operand> parameterList) {
            // prt must point at the first character to examine. On success it is left just past
            // the operand.
            string oneChar = exp.Substring(prt, 1);
            //{}内包含所有非操作符，非数值的字符
            if (oneChar == "{") {
                prt++;
                StringBuilder sb = new StringBuilder();
                while (prt < exp.Length) {
                    oneChar = exp.Substring(prt++, 1);
                    if (oneChar == "}") {
                        string name = sb.ToString();
                        // Repeated names, as in {a}*{a}, return the same Operand, so one assigned
                        // value serves both.
                        if (!parameterList.ContainsKey(name)) {
                            parameterList.Add(name, new Operand() {name = name}); //{}内是非数值，非运算的符号
                        }

                        return parameterList[name];
                    }

                    sb.Append(oneChar);
                }
            }
            else if (IsNumber(oneChar, out _)) {
                StringBuilder sb = new StringBuilder();
                while (prt < exp.Length) {
                    oneChar = exp.Substring(prt++, 1);
                    if (oneChar == "." || IsNumber(oneChar, out _)) {
                        sb.Append(oneChar);
                        continue;
                    }

                    string val = sb.ToString();

                    // Literals share one Operand per spelling under a "const:" prefix, so "1" and
                    // "1.0" stay separate.
                    string key = "const:" + val;
                    if (!parameterList.ContainsKey(key)) {
                        Operand opd = new Operand() {name = key, isConst = true};
                        // Digits and dots that do not form a double, such as "1.2.3", fall to
                        // bool.Parse, which throws FormatException.
                        if (!IsNumber(val, out opd.figure)) {
                            opd.boolean = bool.Parse(val);
                            opd.type = OperandType.BOOLEAN;
                        }

                        parameterList.Add(key, opd);
                    }

                    // Steps back onto the character that ended the number so the operator scan
                    // starts there. For "12.5+{a}", prt ends at 4, the "+".
                    prt--;
                    return parameterList[key];
                }
            }

            return null;
        }

        internal static bool IsNumber(string str, out double v) { return double.TryParse(str, out v); }

        internal object data {
            set {
                // Numeric text sets figure. Any other text must parse as true or false, or
                // bool.Parse throws. A failed TryParse still writes 0 into figure.
                string content = value.ToString();
                if (!IsNumber(content, out figure)) {
                    boolean = bool.Parse(content);
                }
            }
        }

        public override string ToString() {
            return name;
        }
    }
}
