/*
 * Builds a boolean expression from button presses and prints its truth table. Each token is kept
 * twice: as words separated by spaces in _expression for the Tokenizer and Parser, and as a symbol
 * in Expression.text for display. Build finds the variables, substitutes every true/false
 * assignment into the word form, evaluates each row and passes the rows to TablePrinter. A parse
 * failure shows "Error", and the next token press clears the whole expression.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using BooleanEvaluator;

namespace VelsaVio.UI
{
	public class BooleanEvaluator : UI_View
	{

		public enum Operator
		{
			Not, And, Or, Xor, Impl, Eqiv, Bop, Boc, Nand, Nor
		}

		public Text Expression;
		public Text TruthTable;

		public GameObject Controls;
		public GameObject Table;

		private int mExpLength;

		private string _expression = string.Empty;

		/// <summary>
		/// The setter appends a space, so each += adds one token and its separator; after Clear the
		/// field holds a single space.
		/// </summary>
		string expression {
			get
			{
				return _expression;
			}
			set
			{
				_expression = value + " ";
			}
		}

		public void AddVariable(string variable)
		{
			// Caps the expression at 20 tokens; the cap is checked before any error is cleared.
			if (mExpLength == 20) return;
			mExpLength++;
			if (_error) {
				Clear ();
			}
			expression += variable;
			Expression.text += variable;
		}

		public void AddOperator(int op)
		{
			if (mExpLength == 20) return;
			mExpLength++;
			if (_error) {
				Clear ();
			}
			// op is the enum position, so 3 gives Xor; the word goes to the evaluator string and
			// the symbol to the display.
			switch ((Operator)op)
			{
				case Operator.Not: expression += "!";	Expression.text += "¬";		break;
				case Operator.And: expression += "and"; Expression.text += "∧"; 	break;
				case Operator.Or:  expression += "or";  Expression.text += "∨";		break;
				case Operator.Xor: expression += "xor"; Expression.text += "⊕";		break;
				case Operator.Impl:expression += "impl";Expression.text += "→";		break;
				case Operator.Eqiv:expression += "eqiv";Expression.text += "↔";		break;
				case Operator.Bop: expression += "(";   Expression.text += "(";		break;
				case Operator.Boc: expression += ")";   Expression.text += ")";		break;
				case Operator.Nand:expression += "nand";Expression.text += "|";		break;
				case Operator.Nor: expression += "nor"; Expression.text += "↓";		break;
			}
		}

		/// <summary>
		/// F comes before T at each position, so the 2^n rows run in counting order: n = 2 gives
		/// FF, FT, TF, TT, and n = 0 gives one empty row.
		/// </summary>
		void GenerateStringsRecursive(List<string> strings, int n, string cur)
		{
			if(cur.Length == n)
				strings.Add(cur);
			else
			{
				GenerateStringsRecursive(strings, n, cur + "F");
				GenerateStringsRecursive(strings, n, cur + "T");
			}
		}

		public void Clear()
		{
			expression = string.Empty;
			Expression.text = string.Empty;
			TruthTable.text = string.Empty;
			_error = false;
			mExpLength = 0;
		}

		public void Backspace()
		{
			if (!string.IsNullOrEmpty(Expression.text)) {
				// Drops the last token: "A and B " trims to "A and B", whose last space is at 5,
				// leaving "A and ".
				string trimmed = _expression.TrimEnd(' ');
				int lastSpace = trimmed.LastIndexOf(' ');
				_expression = lastSpace >= 0 ? trimmed.Substring(0, lastSpace + 1) : string.Empty;
				if (mExpLength > 0)
					mExpLength--;
				Expression.text = Expression.text.Remove (Expression.text.Length - 1);
			}
		}

		bool _error = false;
		private bool? Evaluate(string expression)
		{
			try
			{
				// Create an IEnumerable of Tokens by tokenzing a string
				IEnumerable<Token> tokens = new Tokenizer(expression).Tokenize();
				
				// Create a new parser from these tokens
				Parser parser = new Parser(tokens);
				// Use the parser to evaluate the result
				return parser.Parse();
			}
			catch
			{
				Expression.text = "Error";
				_error = true;
				// A nullable bool with no value prints as an empty string, so a failed row gets an
				// empty result cell.
				return null;
			}
		}

		bool _table;

		public void Back()
		{
			if (_table)
				ShowCalc ();
			else {
				Clear ();
				Hide ();
			}
		}

		public void ShowTable()
		{
			Controls.SetActive (false);
			Table.SetActive (true);
			_table = true;
		}

		public void ShowCalc()
		{
			Controls.SetActive (true);
			Table.SetActive (false);
			_table = false;
		}

		public void Build()
		{
			TruthTable.text = string.Empty;

			// Only A–J count as variables, in order of first appearance. F is also the false
			// literal, so each row replaces all variables in one pass.
			string variables = "ABCDEFGHIJ";

			string buildVar = string.Empty;

			foreach(char c in _expression)
			{
				if(variables.Contains(c) && !buildVar.Contains(c))
				{
					buildVar += c;
				}
			}

			List<string> strings = new List<string>();

			GenerateStringsRecursive(strings, buildVar.Length, string.Empty);

			List<string[]> lines = new List<string[]>();

			List<string> headline = new List<string>();

			foreach(char v in buildVar)
				headline.Add(v.ToString());

			headline.Add(Expression.text);

			lines.Add(headline.ToArray());

			for(int i = 0; i < strings.Count; i++)
			{
				headline.Clear();

				// Each character is looked up once, so with variables "AB" and row "TF" the text
				// "A and B " becomes "T and F ".
				string evalStr = new string(_expression.Select(c => buildVar.IndexOf(c) >= 0 ? strings[i][buildVar.IndexOf(c)] : c).ToArray());

				foreach(char v in strings[i])
					headline.Add(v.ToString());

				headline.Add(Evaluate(evalStr).ToString());

				lines.Add(headline.ToArray());
			}

			TruthTable.text = TablePrinter.GetDataInTableFormat(lines);

			// After an error the table stays hidden and the display keeps "Error".
			if(!_error)
				ShowTable();
		}

		protected override void OnPortrait ()
		{
		}

		protected override void OnLandscape ()
		{
		}
	}
}
