/*
 * Stores a polynomial as exponent-to-coefficient pairs, built from coefficients given highest
 * power first. Evaluate sums every term.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cydelor.Math
{
	public struct Polynomial
	{
		private int degree;
		private Dictionary<int, float> terms;


		public float this[int exponent]
		{
			get
			{
				// Throws KeyNotFoundException for any exponent without a stored term, such as one
				// above Degree or below 0.
				return terms[exponent];
			}
		}

		public int Degree
		{
			get
			{
				return degree;
			}

			private set
			{
				degree = value;
			}
		}

		public Polynomial(params float[] coefficents)
		{
			int count = coefficents.Length;
			terms = new Dictionary<int, float>(count);

			// Overwritten below. With no coefficients, Degree ends at -1 and Evaluate returns 0.
			degree = 0;
			int j = 0;
			// Walks from the end so the last coefficient gets exponent 0; for example, (2, 3, 1)
			// stores 0→1, 1→3 and 2→2.
			for (int i = count - 1; i >= 0; i--)
			{
				terms.Add(j++, coefficents[i]);
			}
			// The highest exponent: (2, 3, 1) gives Degree 2 for 2x^2+3x+1.
			Degree = j - 1;
		}

		public float Evaluate(float x)
		{
			float result = 0;
			foreach (var kvp in terms)
			{
				// Mathf.Pow(0, 0) is 1, so the constant term still counts at x = 0.
				result += kvp.Value * Mathf.Pow(x, kvp.Key);
			}
			return result;
		}
	}
}
