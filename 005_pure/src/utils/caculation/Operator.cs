namespace pure.utils.caculation {
    /// <summary>
    /// Formular compiles so that a smaller priorty binds tighter and equal values associate to the
    /// left. Binary and ternary caculate receive operands in source order, leftmost first.
    /// </summary>
    internal abstract class Operator {
        /// <summary>
        /// 优先级
        /// </summary>
        internal abstract int priorty { get; }

        /// <summary>
        /// 操作类型
        /// </summary>
        internal abstract OperatorType type { get; }

        private string _symbol;

        /// <summary>
        /// The symbol is looked up once by type and then cached.
        /// </summary>
        public override string ToString() {
            if (string.IsNullOrEmpty(_symbol)) {
                _symbol = OperatorFactory.GetOperatorName(type);
            }

            return _symbol;
        }
    }

    /// <summary>
    /// 0目运算符
    /// </summary>
    internal abstract class Opt_Zero : Operator {
        /// <summary>
        /// 计算
        /// </summary>
        internal abstract Operand caculate();
    }

    /// <summary>
    /// 一目运算符
    /// </summary>
    internal abstract class Opt_Unary : Operator {
        /// <summary>
        /// 计算
        /// </summary>
        /// <param name="a">一运算数</param>
        internal abstract Operand caculate(Operand a);
    }

    /// <summary>
    /// 二目运算符
    /// </summary>
    internal abstract class Opt_Binary : Operator {
        /// <summary>
        /// 计算方法
        /// </summary>
        /// <param name="a">操作数a</param>
        /// <param name="b">操作数b</param>
        internal abstract Operand caculate(Operand a, Operand b);
    }

    /// <summary>
    /// 三目及三目以上的运算符
    /// </summary>
    internal abstract class Opt_Trianry : Operator {
        /// <summary>
        /// 三目(含)以上运算方式需要重载方法*
        /// </summary>
        internal abstract Operand caculate(Operand a, Operand b, Operand c);
    }
}
