// Replacement for the outside boolean-expression parser library (namespace BooleanEvaluator)
// that VelsaVio.UI.BooleanEvaluator uses. Reads T, F, !, and, or, xor, impl, eqiv, nand, nor and
// parentheses. Precedence, tightest first: !, and/nand, xor, or/nor, impl, eqiv. impl groups to
// the right, the others to the left. Anything malformed throws a FormatException.
using System;
using System.Collections.Generic;

namespace BooleanEvaluator
{
	public enum TokenType
	{
		True, False, Not, And, Or, Xor, Impl, Eqiv, Nand, Nor, Open, Close
	}

	public class Token
	{
		public TokenType Type { get; private set; }

		public Token(TokenType type)
		{
			Type = type;
		}
	}

	public class Tokenizer
	{
		private static readonly Dictionary<string, TokenType> Words = new Dictionary<string, TokenType>
		{
			{ "T", TokenType.True }, { "F", TokenType.False }, { "!", TokenType.Not },
			{ "and", TokenType.And }, { "or", TokenType.Or }, { "xor", TokenType.Xor },
			{ "impl", TokenType.Impl }, { "eqiv", TokenType.Eqiv }, { "nand", TokenType.Nand },
			{ "nor", TokenType.Nor }, { "(", TokenType.Open }, { ")", TokenType.Close }
		};

		private readonly string _text;

		public Tokenizer(string text)
		{
			_text = text ?? string.Empty;
		}

		/// <summary>
		/// Tokens are separated by white space; an unknown word throws at once.
		/// </summary>
		public IEnumerable<Token> Tokenize()
		{
			List<Token> tokens = new List<Token>();
			foreach (string word in _text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
			{
				TokenType type;
				if (!Words.TryGetValue(word, out type))
					throw new FormatException("Unknown token '" + word + "'");
				tokens.Add(new Token(type));
			}
			return tokens;
		}
	}

	public class Parser
	{
		private readonly List<Token> _tokens;
		private int _pos;

		public Parser(IEnumerable<Token> tokens)
		{
			_tokens = new List<Token>(tokens);
		}

		public bool Parse()
		{
			_pos = 0;
			bool value = ParseEqiv();
			if (_pos != _tokens.Count)
				throw new FormatException("Unexpected token " + _tokens[_pos].Type);
			return value;
		}

		private bool Accept(TokenType type)
		{
			if (_pos < _tokens.Count && _tokens[_pos].Type == type)
			{
				_pos++;
				return true;
			}
			return false;
		}

		private bool ParseEqiv()
		{
			bool left = ParseImpl();
			while (Accept(TokenType.Eqiv))
				left = left == ParseImpl();
			return left;
		}

		private bool ParseImpl()
		{
			bool left = ParseOr();
			if (Accept(TokenType.Impl))
				return !left | ParseImpl();
			return left;
		}

		private bool ParseOr()
		{
			bool left = ParseXor();
			while (true)
			{
				if (Accept(TokenType.Or))
					left = ParseXor() | left;
				else if (Accept(TokenType.Nor))
					left = !(ParseXor() | left);
				else
					return left;
			}
		}

		private bool ParseXor()
		{
			bool left = ParseAnd();
			while (Accept(TokenType.Xor))
				left = left ^ ParseAnd();
			return left;
		}

		private bool ParseAnd()
		{
			bool left = ParseNot();
			while (true)
			{
				if (Accept(TokenType.And))
					left = ParseNot() & left;
				else if (Accept(TokenType.Nand))
					left = !(ParseNot() & left);
				else
					return left;
			}
		}

		private bool ParseNot()
		{
			if (Accept(TokenType.Not))
				return !ParseNot();
			if (Accept(TokenType.True))
				return true;
			if (Accept(TokenType.False))
				return false;
			if (Accept(TokenType.Open))
			{
				bool value = ParseEqiv();
				if (!Accept(TokenType.Close))
					throw new FormatException("Missing )");
				return value;
			}
			throw new FormatException(_pos < _tokens.Count ? "Unexpected token " + _tokens[_pos].Type : "Missing operand");
		}
	}
}
