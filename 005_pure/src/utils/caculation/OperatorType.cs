using System;

namespace pure.utils.caculation
{
    /// <summary>
    /// 运算符枚举类
    /// </summary>
    enum OperatorType
    {
        /// <summary>
        /// Every member has an explicit number, 0 through 41, with no gaps. Renumbering a member
        /// changes what any stored or compared integer value means, so new operators should take
        /// numbers after 41.
        /// </summary>
        LeftBrace = 0,	//左侧小括号
        RightBrace = 1,	//右侧小括号
        LeftBracket = 2,	//左侧中括号
        RightBracket = 3,	//右侧中括号
        Not = 4,	//非
        Positive = 5,	//正号
        Negative = 6,	//负号
        Sin = 7,	//正弦
        Cos = 8,	//余弦
        Tan = 9,	//正切
        Atan = 10,	//反正切
        Pow = 11,	//幂
        Sqrt = 12,	//根号
        Random = 13,	//随机
        Round = 14,	//四舍五入
        Max = 15,	//最大
        Min = 16,	//最小
        Muliply = 17,	//乘
        Divide = 18,	//除
        Mod = 19,	//取模
        Add = 20,	//加
        Floor = 21,	//向下取整
        Ceil = 22,	//向上取整
        Abs = 23,	//绝对值
        Substract = 24,	//减
        Less = 25,	//小于
        LessEqual = 26,	//小于等于
        Greater = 27,	//大于
        GreaterEqual = 28,	//大于等于
        Eqaul = 29,	//等于
        NotEqual = 30,	//不等于
        And = 31,	//且
        Or = 32,	//或
        Comma = 33,	//逗号
        Colon = 34,	//冒号
        Quest = 35,	//问号
        End = 36,	//结束符
        LeftShift = 37,//左移运算
        RightShift = 38,//右移运算
        Product=39, //过程计算
        Either=40, //一或多个元素满足条件
        Err=41,    //出错了
    }
}
