/*
 * Defines the token table and the operator objects of an expression evaluator. OperatorFactory
 * maps each token text, including word aliases such as and, or, pow and if, to one shared operator
 * instance, and GetOpertate finds the longest known token at a position. Each operator reports a
 * priorty rank and an OperatorType. The arithmetic, comparison, logical and function operators
 * build a new Operand from already evaluated operands in caculate, with the number of operands set
 * by their base class: Opt_Zero, Opt_Unary, Opt_Binary or Opt_Trianry. Brackets, braces, comma,
 * question mark and the @ end marker carry only rank and type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace pure.utils.caculation
{
	// 运算符工厂
	class OperatorFactory
	{
		/// <summary>
		/// Holds one instance per token for the life of the program, so every expression shares
		/// them, including the single Random inside Opt_Random. Some keys share an operator class:
		/// &amp;&amp; and and, || and or, pow and ^, : and if.
		/// </summary>
		static Dictionary<string, Operator> m_factory = new Dictionary<string, Operator>();
        /// <summary>
        /// Longest token length to try. The static constructor raises it to the longest key,
        /// random, at six characters.
        /// </summary>
        private static int maxRange = 5;

        private static void InitPool()
		{
			// Keys must be lowercase, because GetOpertate lowercases the text before lookup. They
			// must also be unique, because Dictionary.Add throws on a repeat and that would fail
			// the static constructor.
			m_factory.Add("@",  new Opt_End());
			m_factory.Add("(",  new Opt_LeftBracket());
			m_factory.Add(")",  new Opt_RightBracket());
			m_factory.Add("{",  new Opt_LeftBrace());
			m_factory.Add("}",  new Opt_RightBrace());
			m_factory.Add("!=", new Opt_NotEqual());
			m_factory.Add("==", new Opt_Equal());
			m_factory.Add(">=", new Opt_GreaterEqual());
			m_factory.Add(">",  new Opt_Greater());
			m_factory.Add("<=", new Opt_LessEqual());
			m_factory.Add("<",  new Opt_Less());
			m_factory.Add("&&", new Opt_And());
			m_factory.Add("and",new Opt_And());
            m_factory.Add("||", new Opt_Or());
            m_factory.Add("or", new Opt_Or());
            m_factory.Add("ng", new Opt_Negative());
			m_factory.Add("pg", new Opt_Positive());
			m_factory.Add("+",  new Opt_Add());
			m_factory.Add("-",  new Opt_Substract());
			m_factory.Add("*",  new Opt_Multiply());
			m_factory.Add("/",  new Opt_Divide());
			m_factory.Add("pow",new Opt_Pow());
			m_factory.Add("^",  new Opt_Pow());
			m_factory.Add("sqrt",new Opt_Sqrt());
			m_factory.Add("max",new Opt_Max());
			m_factory.Add("min",new Opt_Min());
			m_factory.Add("floor", new Opt_FLoor());
			m_factory.Add("ceil", new Opt_Ceil());
			m_factory.Add("round", new Opt_Round());
			m_factory.Add("abs", new Opt_Abs());
			m_factory.Add("random", new Opt_Random());
			m_factory.Add("sin", new Opt_Sin());
			m_factory.Add("cos", new Opt_Cos());
			m_factory.Add("tan", new Opt_Tan());
			m_factory.Add("atan", new Opt_Atan());
			m_factory.Add("<<", new Opt_LeftShift());
			m_factory.Add(">>", new Opt_RightShift());
			m_factory.Add("&", new Opt_Product());
			m_factory.Add("|", new Opt_Eithert());
			m_factory.Add(",", new Opt_Comma());
			m_factory.Add("?", new Opt_Quest());
			m_factory.Add(":", new Opt_Colon());
			// if maps to the same class as :, so it is evaluated by the three-operand Opt_Colon.
			m_factory.Add("if", new Opt_Colon());
		}

		static OperatorFactory()
		{
			InitPool();
			foreach (string key in m_factory.Keys) {
				if (key.Length > maxRange) maxRange = key.Length;
			}
		}

		internal static Operator GetOperatorByName(string operatorName)
		{
			// Throws KeyNotFoundException for a name not in the table; no lowercasing is done
			// here.
			return m_factory[operatorName];
		}

		internal static Operator GetOpertate(string expression, ref int prt)
		{
			// Longest match first: tries the widest substring that fits, then shrinks by one
			// character. For a>=b at prt 1, rang starts at 3; >=b misses and >= hits, so prt
			// becomes 3 and >= wins over >. With no match, prt is unchanged and null is returned.
			int rang = maxRange;
			if (prt + rang > expression.Length) rang = expression.Length - prt;
			while (rang > 0) {
				string operatorName = expression.Substring (prt, rang).ToLower ();
				if (m_factory.ContainsKey (operatorName)) {
					prt += rang;
					return m_factory [operatorName];
				}
				rang--;
			}
			return null;
		}

		internal static string GetOperatorName(OperatorType type)
		{
			// Returns the first key whose operator has the type. For types registered under two
			// keys, which key comes back depends on dictionary enumeration order, and a type with
			// no entry makes First throw InvalidOperationException.
			return m_factory.First (o => o.Value.type == type).Key;
		}
	}

	class Opt_Add:Opt_Binary
	{
		/// <summary>
		/// Ranks in this file run from 3 (brackets, braces, end) through 15 (pow and named
		/// functions), 18 (ng, pg), 20 (*, /), 25 (+, -), 28 (shifts, &amp;, |), 30 (comparisons),
		/// 31 (&amp;&amp;, ||) and 35 (?, :) to 100 (comma). Operators with the same number share a
		/// rank, so &amp;&amp; and || rank equally.
		/// </summary>
		internal override int priorty {
			get{ return 25; }
		}

		internal override OperatorType type {
			get { return OperatorType.Add;}
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			// name is formatted only when Formular.debug is set and stays empty otherwise; the
			// operators below follow the same pattern.
			return new Operand{ 
				name = Formular.debug ? string.Format("{0} +{1}",a.name,b.name) : string.Empty,
				type = OperandType.NUMBER, 
				figure = a.figure + b.figure
			};
		}
	}

	class Opt_Substract : Opt_Binary
	{

		internal override int priorty {
			get{ return 25; }
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			return new Operand{ 
				name = Formular.debug ? string.Format("{0} - {1}",a.name,b.name) : string.Empty,
				type = OperandType.NUMBER, 
				figure = a.figure - b.figure
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Substract;}
		}
	}

	class Opt_Multiply:Opt_Binary
	{
		internal override int priorty {
			get{ return 20; }
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			return new Operand{ 
				name = Formular.debug ? string.Format("{0} * {1}",a.name,b.name) : string.Empty,
				type = OperandType.NUMBER, 
				figure = a.figure * b.figure
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Muliply;}
		}
	}

	class Opt_Divide:Opt_Binary
	{
		internal override int priorty {
			get{ return 20; }
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			// Double division: a zero divisor gives infinity or NaN instead of an exception, so
			// 1/0 is positive infinity.
			return new Operand{ 
				name = Formular.debug ? string.Format("{0} / {1}",a.name,b.name) : string.Empty,
				type = OperandType.NUMBER, 
				figure = a.figure / b.figure
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Divide;}
		}
	}

	/// <summary>
	/// Unary minus under the token ng; it flips the sign of figure and always yields a NUMBER.
	/// </summary>
	class Opt_Negative:Opt_Unary
	{
		internal override int priorty 
		{get{ return 18; }}

		internal override Operand caculate (Operand a)
		{
			return new Operand{ 
				name = Formular.debug ? string.Format("-{0} ",a.name) : string.Empty,
				type = OperandType.NUMBER, 
				figure = -a.figure
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Negative;}
		}
	}

	class Opt_Positive:Opt_Unary
	{
		internal override int priorty 
		{get{ return 18; }}

		internal override Operand caculate (Operand a)
		{
			// Copies figure unchanged but forces the result type to NUMBER.
			return new Operand{ 
				name = Formular.debug ? string.Format("+{0}",a.name) : string.Empty,
				type = OperandType.NUMBER, 
				figure = a.figure
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Positive;}
		}
	}

	class Opt_LeftShift:Opt_Binary
	{
		internal override int priorty {
			get { return 28; }
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			// Both sides are truncated to int before shifting, and C# uses only the low five bits
			// of the count: 5.9 << 1 gives 10, and 1 << 33 gives 2.
			return new Operand{ 
				name = Formular.debug ? string.Format("{0} << {1}",a.name,b.name) : string.Empty,
				type = OperandType.NUMBER, 
				figure =(int) a.figure << (int)b.figure
			};
		}

		internal override OperatorType type {
			get { return OperatorType.LeftShift;}
		}
	}

	class Opt_RightShift:Opt_Binary
	{
		internal override int priorty {
			get { return 28; }
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			// Arithmetic shift on the truncated int, which keeps the sign: -8 >> 1 gives -4.
			return new Operand{ 
				name =Formular.debug ? string.Format("{0} >>{1}",a.name,b.name) : string.Empty,
				type = OperandType.NUMBER, 
				figure = (int)a.figure >> (int)b.figure
			};
		}

		internal override OperatorType type {
			get { return OperatorType.RightShift;}
		}
	}

	class Opt_Product:Opt_Binary
	{
		internal override int priorty {
			get { return 28; }
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			// Bitwise AND on truncated ints, not logical and: 6 & 3 gives 2.
			return new Operand{ 
				name = Formular.debug ? string.Format("{0} & {1}",a.name,b.name) : string.Empty,
				type = OperandType.NUMBER, 
				figure = (int)a.figure & (int)b.figure
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Product;}
		}
	}

	class Opt_Eithert:Opt_Binary
	{
		internal override int priorty {
			get { return 28; }
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			// Bitwise OR on truncated ints: 4 | 1 gives 5.
			return new Operand{ 
				name = Formular.debug ? string.Format("{0} | {1}",a.name,b.name) : string.Empty,
				type = OperandType.NUMBER, 
				figure = (int)a.figure | (int)b.figure
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Either;}
		}
	}

	class Opt_Equal:Opt_Binary
	{
		internal override int priorty {
			get{ return 30;}
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			// Only figure is compared. double.Equals treats two NaN figures as equal, unlike the
			// raw comparisons used by < and >.
			return new Operand{ 
				name = Formular.debug ? string.Format("{0} == {1}",a.name,b.name) : string.Empty,
				type = OperandType.BOOLEAN, 
				boolean = a.figure.Equals(b.figure)
			};
		}
		internal override OperatorType type {
			get {
				return OperatorType.Eqaul;
			}
		}
	}

	class Opt_NotEqual:Opt_Binary
	{
		internal override int priorty {
			get{ return 30;}
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			// Exact negation of the equality test, including its NaN handling.
			return new Operand{ 
				name = Formular.debug ? string.Format("{0} != {1}",a.name,b.name) : string.Empty,
				type = OperandType.BOOLEAN, 
				boolean = a.figure.Equals(b.figure) == false
			};
		}


		internal override OperatorType type {
			get {
				return OperatorType.NotEqual;
			}
		}
	}

	class Opt_Less:Opt_Binary
	{
		internal override int priorty {
			get{ return 30;}
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			// Raw double comparison, so any NaN operand yields false; the other ordering operators
			// below behave the same way.
			return new Operand{ 
				name = Formular.debug ? string.Format("{0} < {1}",a.name,b.name) : string.Empty,
				type = OperandType.BOOLEAN, 
				boolean = a.figure < b.figure
			};
		}


		internal override OperatorType type {
			get {
				return OperatorType.Less;
			}
		}
	}

	class Opt_LessEqual:Opt_Binary
	{
		internal override int priorty {
			get{ return 30;}
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			return new Operand{ 
				name = Formular.debug ? string.Format("{0} <= {1}",a.name,b.name) : string.Empty,
				type = OperandType.BOOLEAN, 
				boolean = a.figure <= b.figure
			};
		}


		internal override OperatorType type {
			get {
				return OperatorType.LessEqual;
			}
		}
	}
	class Opt_GreaterEqual:Opt_Binary
	{
		internal override int priorty {
			get{ return 30;}
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			return new Operand{ 
				name = Formular.debug ? string.Format("{0} >= {1}",a.name,b.name) : string.Empty,
				type = OperandType.BOOLEAN, 
				boolean = a.figure >= b.figure
			};
		}


		internal override OperatorType type {
			get {
				return OperatorType.GreaterEqual;
			}
		}
	}

	class Opt_Greater:Opt_Binary
	{
		internal override int priorty {
			get{ return 30;}
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			return new Operand{ 
				name =Formular.debug ? string.Format("{0} > {1}",a.name,b.name) : string.Empty,
				type = OperandType.BOOLEAN, 
				boolean = a.figure > b.figure
			};
		}

		internal override OperatorType type {
			get {
				return OperatorType.Greater;
			}
		}
	}

	class Opt_And:Opt_Binary
	{
		internal override int priorty {
			get{ return 31;}
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			// Both operands arrive already evaluated, so there is no short-circuit, and only the
			// boolean field of each is read.
			return new Operand{ 
				name = Formular.debug ? string.Format("{0} && {1}",a.name,b.name) : string.Empty,
				type = OperandType.BOOLEAN, 
				boolean = a.boolean && b.boolean
			};
		}

		internal override OperatorType type {
			get {
				return OperatorType.And;
			}
		}
	}


	class Opt_Or:Opt_Binary
	{
		internal override int priorty {
			get{ return 31;}
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			// Likewise reads only the boolean fields and evaluates nothing lazily.
			return new Operand{ 
				name =Formular.debug ? string.Format("{0} || {1}",a.name,b.name) : string.Empty,
				type = OperandType.BOOLEAN, 
				boolean = a.boolean || b.boolean
			};
		}

		internal override OperatorType type {
			get {
				return OperatorType.Or;
			}
		}
	}

	class Opt_Colon:Opt_Trianry
	{
		internal override int priorty {
			get{ return 35;}
		}

		internal override Operand caculate (Operand a, Operand b, Operand c)
		{
			// a is the condition, b the then-value and c the else-value. The chosen operand's type
			// is copied along with only its matching field, so a true with b as NUMBER 3 gives
			// NUMBER 3. This name is built whether or not debug is on.
			Operand result = new Operand{name = string.Format("{0} ? {1}:{2}",a.name,b.name,c.name)};

			if (a.boolean) {
				result.type = b.type;
				if (result.type == OperandType.BOOLEAN) 
					result.boolean = b.boolean;
				else
					result.figure = b.figure;
			} else {
				result.type = c.type;
				if (result.type == OperandType.BOOLEAN) 
					result.boolean = c.boolean;
				else
					result.figure = c.figure;
			}
			return result;
		}

		internal override OperatorType type {
			get { return OperatorType.Colon;}
		}
	}

	/// <summary>
	/// Marker with no caculate of its own; the three-operand evaluation is done by Opt_Colon.
	/// </summary>
	class Opt_Quest:Operator
	{
		internal override int priorty {
			get{ return 35;}
		}



		internal override OperatorType type {
			get {
				return OperatorType.Quest;
			}
		}
	}


	/// <summary>
	/// Grouping markers share rank 3 with the braces and the @ end marker and compute nothing.
	/// </summary>
	class Opt_LeftBracket:Operator
	{
		internal override int priorty {
			get{return 3;}
		}

		internal override OperatorType type {
			get {
				return OperatorType.LeftBracket;
			}
		}
	}

	class Opt_RightBracket:Operator
	{
		internal override int priorty{
			get{return 3;}
		}

		internal override OperatorType type {
			get {
				return OperatorType.RightBracket;
			}
		}
	}

	class Opt_LeftBrace:Operator
	{
		internal override int priorty {
			get{return 3;}
		}

		internal override OperatorType type {
			get {
				return OperatorType.LeftBrace;
			}
		}
	}

	class Opt_RightBrace:Operator
	{
		internal override int priorty {
			get{return 3;}
		}

		internal override OperatorType type {
			get {
				return OperatorType.RightBrace;
			}
		}
	}

	class Opt_End:Operator
	{
		internal override int priorty {
			get{return 3;}
		}

		internal override OperatorType type {
			get {
				return OperatorType.End;
			}
		}
	}

	/// <summary>
	/// Registered under both pow and ^, so ^ means exponentiation, not XOR. Math.Pow(2,10) gives
	/// 1024, and a negative base with a fractional exponent gives NaN.
	/// </summary>
	class Opt_Pow:Opt_Binary
	{
		internal override int priorty{
			get{return 15;}
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			return new Operand {
				name = Formular.debug ?string.Format("Pow({0},{1})",a.name,b.name) : string.Empty,
				type = OperandType.NUMBER,
				figure = Math.Pow(a.figure,b.figure)
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Pow;}
		}
	}

	class Opt_Sqrt:Opt_Unary
	{
		internal override int priorty{
			get{return 15;}
		}

		internal override Operand caculate (Operand a)
		{
			// Math.Sqrt of a negative figure gives NaN.
			return new Operand {
				name = Formular.debug ? string.Format ("Sqrt({0})", a.name) : string.Empty,
				type = OperandType.NUMBER,
				figure = Math.Sqrt (a.figure)
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Sqrt;}
		}
	}

	class Opt_Max:Opt_Binary
	{
		internal override int priorty{
			get{return 15;}
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			// Math.Max returns NaN if either figure is NaN.
			return new Operand {
				name = Formular.debug ? string.Format("Max({0},{1})",a.name,b.name) : string.Empty,
				type = OperandType.NUMBER,
				figure = Math.Max(a.figure,b.figure)
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Max;}
		}
	}

	class Opt_Min:Opt_Binary
	{
		internal override int priorty{
			get{return 15;}
		}

		internal override Operand caculate (Operand a, Operand b)
		{
			// Math.Min, like Max, returns NaN if either figure is NaN.
			return new Operand {
				name = Formular.debug ? string.Format("Min({0},{1})",a.name,b.name) : string.Empty,
				type = OperandType.NUMBER,
				figure = Math.Min(a.figure,b.figure)
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Min;}
		}
	}

	class Opt_FLoor:Opt_Unary
	{
		internal override int priorty{
			get{return 15;}
		}

		internal override Operand caculate(Operand a)
		{
			// Rounds toward negative infinity: -1.5 gives -2.
			return new Operand {
				name = Formular.debug ? string.Format("Floor({0})",a.name) : string.Empty,
				type = OperandType.NUMBER,
				figure = Math.Floor(a.figure)
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Floor;}
		}
	}

	class Opt_Round:Opt_Unary
	{
		internal override int priorty{
			get{return 15;}
		}

		internal override Operand caculate(Operand a)
		{
			// Math.Round with no mode rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
			return new Operand {
				name = Formular.debug ? string.Format("Round({0})",a.name) : string.Empty,
				type = OperandType.NUMBER,
				figure = Math.Round(a.figure)
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Round;}
		}
	}

	class Opt_Ceil:Opt_Unary
	{
		internal override int priorty{
			get{return 15;}
		}

		internal override Operand caculate(Operand a)
		{
			// Rounds toward positive infinity: -1.5 gives -1.
			return new Operand {
				name = Formular.debug ? string.Format("Ceil({0})",a.name) : string.Empty,
				type = OperandType.NUMBER,
				figure = Math.Ceiling(a.figure)
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Ceil;}
		}
	}

	class Opt_Abs:Opt_Unary
	{
		internal override int priorty{
			get{return 15;}
		}

		internal override Operand caculate(Operand a)
		{
			// Math.Abs on a double leaves NaN as NaN.
			return new Operand {
				name = Formular.debug ? string.Format("Abs({0})",a.name) : string.Empty,
				type = OperandType.NUMBER,
				figure = Math.Abs(a.figure)
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Abs;}
		}
	}

	class Opt_Random:Opt_Zero
	{
		/// <summary>
		/// One generator per operator instance, and the factory keeps a single instance, so every
		/// random in every expression draws from this one Random.
		/// </summary>
		private Random _r = new Random ();
		internal override int priorty{
			get{return 15;}
		}

		internal override Operand caculate()
		{
			// Takes no operands; NextDouble yields a value in [0, 1).
			return new Operand {
				name = Formular.debug ? "Random()" : string.Empty,
				type = OperandType.NUMBER,
				figure = _r.NextDouble()
			};
		}
		internal override OperatorType type {
			get { return OperatorType.Random;}
		}
	}




	/// <summary>
	/// Argument separator with the loosest rank, 100; it computes nothing.
	/// </summary>
	class Opt_Comma:Operator
	{
		internal override int priorty{
			get{ return 100;}
		}

		internal override OperatorType type {
			get { return OperatorType.Comma;}
		}
	}

	class Opt_Sin:Opt_Unary
	{
		internal override int priorty{
			get{ return 15;}
		}

		internal override OperatorType type {
			get { return OperatorType.Sin;}
		}

		internal override Operand caculate (Operand a)
		{
			// Sin, Cos and Tan take figure in radians, not degrees, so sin(90) is about 0.894, not
			// 1.
			return new Operand {
				name = Formular.debug ? string.Format("Sin({0})",a.name) : string.Empty,
				type = OperandType.NUMBER,
				figure = Math.Sin(a.figure)
			};
		}
	}

	class Opt_Cos:Opt_Unary
	{
		internal override int priorty{
			get{ return 15;}
		}

		internal override Operand caculate (Operand a)
		{
			return new Operand {
				name = Formular.debug ? string.Format("Cos({0})",a.name) : string.Empty,
				type = OperandType.NUMBER,
				figure = Math.Cos(a.figure)
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Cos;}
		}
	}

	class Opt_Tan:Opt_Unary
	{
		internal override int priorty{
			get{ return 15;}
		}
		internal override Operand caculate (Operand a)
		{
			// Near pi/2 the double result is a very large finite number rather than infinity.
			return new Operand {
				name = Formular.debug ? string.Format("Tan({0})",a.name) : string.Empty,
				type = OperandType.NUMBER,
				figure = Math.Tan(a.figure)
			};
		}

		internal override OperatorType type {
			get { return OperatorType.Tan;}
		}
	}

	class Opt_Atan:Opt_Unary
	{
		internal override int priorty {
			get { return 15;}
		}

		internal override Operand caculate (Operand a)
		{
			// The result is in radians within (-pi/2, pi/2); atan(1) is about 0.785.
			return new Operand {
				name = Formular.debug ? string.Format("Atan({0})",a.name) : string.Empty,
				type = OperandType.NUMBER,
				figure = Math.Atan(a.figure)
			};
		}
		internal override OperatorType type {
			get { return OperatorType.Atan;}
		}
	}
}
