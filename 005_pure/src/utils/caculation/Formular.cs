/*
 * Compiles infix expressions whose variables are written in braces, such as "{a}*2+1", into a
 * postfix token stack and evaluates them with runtime values. Caculate looks the expression up in
 * a static cache and compiles it on first use. Compiling is a shunting-yard pass over
 * Operand.FindOperand and OperatorFactory, and later calls reuse the compiled tokens. Each call
 * writes argument values into the cached operands, then calc walks the postfix tokens with an
 * operand stack. Operands and the work stack live on the cached instance, so values from one call
 * stay in the operands until a later call overwrites them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pure.lua;
using UnityEngine;
using XLua;

namespace pure.utils.caculation {
    /// <summary>
    /// 旨在解决逻辑中动态参数的表达式运行问题。
    /// 动态参数需要以block为单位包含在{}中，在实际应用中，将被替代为实时数据。
    /// 作为逻辑中建议的统一解决方案
    /// </summary>
    public class Formular {
        /// <summary>
        /// Delimiters for variable blocks. compile maps them back to { and } before parsing, since
        /// those are the characters Operand.FindOperand reads.
        /// </summary>
        private static string leftbrace = "{", rightbrace = "}";
        private Stack<object> _token = new Stack<object>();
        private Dictionary<string, Operand> _operandCollection = new Dictionary<string, Operand>();
        private string _expression;

        /// <summary>
        /// Keyed by the expression text as passed in, before spaces are stripped, so "{a}+1" and
        /// "{a} + 1" compile and cache separately.
        /// </summary>
        private static Dictionary<string, Formular> s_cache =
            new Dictionary<string, Formular>();

        /// <summary>
        /// Working stack for calc. It is reused across calls on the same cached instance and
        /// cleared at the end of each one.
        /// </summary>
        private Stack<Operand> _opds = new Stack<Operand>();
        public static bool debug = false;

        /// <summary>
        /// Affects only expressions compiled afterwards. Entries already in s_cache keep the tokens
        /// they were compiled with.
        /// </summary>
        public static void SetBrace(string left, string right) {
            leftbrace = left;
            rightbrace = right;
        }

        [LuaNameSpace]
        public static object Caculate(string expression, Dictionary<string, object> arguments) {
            Formular f = find(expression);
            return f.evaluate(arguments);
        }

        [BlackList]
        public static object Caculate(string expression, IFormularDataRetriever retriver = null) {
            Formular f = find(expression);
            return f.evaluate(retriver);
        }

        /// <summary>
        /// A compile that returns false throws and caches nothing, so the same text is compiled
        /// again on the next call. Pairing errors from check_expression escape as FormatException
        /// instead.
        /// </summary>
        private static Formular find(string expression) {
            if (!s_cache.ContainsKey(expression)) {
                Formular formular = new Formular() {_expression = expression};
                if (!formular.compile()) {
                    throw new Exception("Formular compile error");
                }
                else {
                    s_cache.Add(expression, formular);
                    // Logs the stripped expression and its postfix form once for each newly cached
                    // expression.
                    formular.Print();
                }
            }

            return s_cache[expression];
        }

        private bool compile() {
            _token.Clear();
            // Spaces are removed everywhere, including inside braces, so "{hp max}" and "{hpmax}"
            // name the same variable.
            _expression = _expression.Replace(" ", string.Empty);
            _expression = _expression.Replace(leftbrace, "{");
            _expression = _expression.Replace(rightbrace, "}");
            if (string.IsNullOrEmpty(_expression)) {
                return false;
            }

            if (!check_expression(_expression)) {
                return false;
            }

            Stack<object> midstack = new Stack<object>();
            Stack<Operator> optstack = new Stack<Operator>();

            // The trailing "@" means a character always follows the last operand. FindOperand's
            // digit loop only returns when it meets a non-digit, and the final pass has a symbol
            // to scan as its operator.
            String reststr = _expression + "@";
            int nCount = 0;
            bool expectOpr = true; //标示当前一个运算符出现或是数字出现
            while (true) {
                // Each pass consumes at most one operand and one operator. The loop stops after
                // 101 passes whatever text remains.
                if (nCount++ > 100) {
                    break;
                }

                // prt is an offset into reststr, which is re-cut after each handled operator, so
                // scanning restarts at index 0 every pass.
                int prt = 0;
                Operand operand = Operand.FindOperand(reststr, ref prt, _operandCollection);
                if (operand != null) {
                    midstack.Push(operand);
                }

                // Reads the operator starting where the operand ended, or at 0 when there was
                // none. A null result goes to the next pass without cutting reststr.
                Operator optor = OperatorFactory.GetOpertate(reststr, ref prt);
                if (optor == null) {
                    continue;
                }

                if (optor.type == OperatorType.End) {
                    break;
                }

                //修改运算符在表达式前的情况。
                if (expectOpr) {
                    // A + or - with no operand before it, at the start or right after an operator
                    // or "(", becomes the unary ng or pg. After ")" expectOpr is false, so
                    // "({a})-1" keeps a binary minus.
                    if (operand == null) {
                        if (optor.type == OperatorType.Substract) {
                            optor = OperatorFactory.GetOperatorByName("ng");
                        }

                        if (optor.type == OperatorType.Add) {
                            optor = OperatorFactory.GetOperatorByName("pg");
                        }
                    }
                }

                if (optor.type == OperatorType.LeftBracket) {
                    optstack.Push(optor);
                    reststr = reststr.Substring(prt).Trim();
                    expectOpr = true;
                    continue;
                }

                if (optor.type == OperatorType.RightBracket) {
                    // Moves operators to the output back to the nearest "(". With no "(" on the
                    // stack this empties optstack.
                    while (optstack.Count > 0) {
                        if (optstack.Peek().type == OperatorType.LeftBracket) {
                            optstack.Pop(); //左括号出栈，抛弃不用
                            break;
                        }

                        midstack.Push(optstack.Pop());
                    }

                    reststr = reststr.Substring(prt).Trim();
                    expectOpr = false;
                    continue;
                }


                // At the bottom of the stack, or just after "(", there is nothing the precedence
                // rule could pop, so the operator is pushed directly.
                if (optstack.Count == 0 || optstack.Peek().type == OperatorType.LeftBracket) {
                    optstack.Push(optor);
                    reststr = reststr.Substring(prt).Trim();
                    expectOpr = true;
                    continue;
                }

                // A smaller priorty value binds tighter, so an incoming operator waits on top of a
                // looser one. Otherwise tighter-or-equal operators are popped to the output first,
                // so equal operators group left to right: {a}-{b}-{c} becomes a b - c -.
                if (optor.priorty < optstack.Peek().priorty) {
                    optstack.Push(optor);
                }
                else {
                    while (optstack.Count > 0) {
                        if (optor.priorty >= optstack.Peek().priorty &&
                            optstack.Peek().type != OperatorType.LeftBracket) {
                            midstack.Push(optstack.Pop());

                            if (optstack.Count == 0) {
                                optstack.Push(optor);
                                break;
                            }

                        }
                        else {
                            optstack.Push(optor);
                            break;
                        }

                    }
                }


                reststr = reststr.Substring(prt).Trim();
                expectOpr = true;
            }

            // Flushes the remaining operators. For "{a}+{b}", midstack ends as a, b, +.
            while (optstack.Count > 0) {
                midstack.Push(optstack.Pop());
            }

            // Enumerating a Stack yields its top first, so this loop reverses midstack. Pushing
            // into _token reverses it again, so enumerating _token yields the postfix tokens in
            // output order.
            foreach (object obj in midstack) {
                _token.Push(obj);
            }

            return true;
        }


        /// <summary>
        /// Scans one character at a time, keeping unmatched openers in opt. A closer ")", "}" or
        /// ":" with no earlier unmatched opener of its kind throws FormatException. Openers still
        /// open at the end are not reported, and the method otherwise returns true.
        /// </summary>
        private static bool check_expression(string exp) {
            string opt = "";

            bool pair_error(string brace, string e) {
                string l = brace.Substring(0, 1);
                string r = brace.Substring(1, 1);
                if (brace.Contains(e)) {
                    if (e == l) {
                        opt += e;
                    }
                    else if (e == r) {
                        if (opt.Contains(l)) {
                            opt = opt.Remove(opt.IndexOf(l, StringComparison.Ordinal), 1);
                        }
                        else {
                            return true;
                        }
                    }
                }

                return false;
            }

            for (int i = 0, size = exp.Length; i < size; i++) {
                string s = exp.Substring(i, 1);
                if (pair_error("()", s)) {
                    throw new FormatException($"() is not pair");
                }

                if (pair_error("{}", s)) {
                    throw new FormatException($"{{}} is not pair");
                }

                if (pair_error("?:", s)) {
                    throw new FormatException($"?: is not pair");
                }
            }

            return true;
        }

        /// <summary>
        /// Only keys that match a compiled variable name are applied. A variable missing from param
        /// keeps whatever value an earlier call left in it.
        /// </summary>
        private object evaluate(Dictionary<string, object> param) {
            if (_token.Count == 0) {
                return null;
            }

            foreach (KeyValuePair<string, object> v in param) {
                if (_operandCollection.ContainsKey(v.Key)) {
                    _operandCollection[v.Key].data = v.Value;
                }
            }

            return calc();
        }

        private object evaluate(IFormularDataRetriever data) {
            if (_token.Count == 0) {
                return null;
            }

            // Every non-constant operand is refilled from the retriever. With a null retriever the
            // operands keep their earlier values.
            if (data != null) {
                foreach (Operand operands in _operandCollection.Values) {
                    if (operands.isConst) {
                        continue;
                    }

                    operands.data = data.Get(operands.name);
                }
            }

            return calc();
        }

        /// <summary>
        /// Walks the postfix tokens with _opds. Operands are pushed, and each operator pops as many
        /// operands as its arity and pushes its result.
        /// </summary>
        private object calc() {
            object data = null;
            foreach (var it in _token) {
                if (it is Operand) { //操作数
                    _opds.Push(it as Operand);
                }
                else //运算符
                {
                    Operator opt = it as Operator;
                    Operand first; // first operand
                    Operand second; // second operand
                    Operand third; // third operand
                    Operand last;
                    Operand result;

                    if (opt is Opt_Trianry) //三目运算符
                    {
                        first = _opds.Pop();
                        second = _opds.Pop();
                        third = _opds.Pop();
                        // Pops come out right to left, so third is the leftmost operand. Passing
                        // (third, second, first) restores source order.
                        result = (opt as Opt_Trianry).caculate(third, second, first);
                        _opds.Push(result);
                    }
                    else if (opt is Opt_Binary) //二目运算符
                    {
                        first = _opds.Pop();
                        last = _opds.Pop();
                        // last is the left operand. For "{a}-{b}", first is b, and this computes a
                        // - b.
                        result = (opt as Opt_Binary).caculate(last, first);
                        _opds.Push(result);
                    }
                    else if (opt is Opt_Unary) //一目运算符
                    {
                        last = _opds.Pop();
                        result = (opt as Opt_Unary).caculate(last);
                        _opds.Push(result);
                    }
                    else if (opt is Opt_Zero) //0目运算符
                    {
                        result = (opt as Opt_Zero).caculate();
                        _opds.Push(result);
                    }
                }
            }

            // A result is returned only when exactly one operand remains; any other count gives
            // null. FIGURE results come back as a boxed double, and all others as a bool.
            if (_opds.Count == 1) {
                Operand last = _opds.Pop();
                if (last.type == OperandType.FIGURE) {
                    data = last.figure;
                }
                else {
                    data = last.boolean;
                }
            }

            // Cleared so leftover operands never reach the next call on this cached instance.
            _opds.Clear();
            return data;
        }

        private void Print() {
            Debug.Log("mid=> " + _expression);
            Debug.Log("compile=> " + string.Join(" ", _token.Select(Convert.ToString).ToArray()));
        }
    }
}
