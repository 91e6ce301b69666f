/*
 * Generates a secret code of four color indices and scores guesses against it. Init seeds Unity's
 * random generator from the clock, GenerateCode fills the code with or without repeated colors,
 * and CheckCode counts exact and color-only matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Algorithm
{
	/// <summary>
	/// One color index per tile. GetCode returns this same array, so a caller holding it sees the
	/// next GenerateCode's values.
	/// </summary>
	int[] m_ColorIndex = new int[4];

	public Algorithm()
	{ }

	public void Init()
	{
		UnityEngine.Random.InitState( (int)DateTime.Now.Ticks );
	}
	
	public void GenerateCode(bool repeatable)
	{
		List<int> indices = new List<int>();
		for( int i = 0; i < GlobalVariables.TOTAL_COLORS; ++i)
		{
			indices.Add(i);
		}

		for( int i = 0; i < 4; ++i)
		{
			// Without repeats the range shrinks by one per pick because the chosen color was
			// removed. With 6 colors the ranges are 0..5, 0..4, 0..3 and 0..2. This needs at least
			// four colors.
			int index = UnityEngine.Random.Range( 0, repeatable ? GlobalVariables.TOTAL_COLORS : (GlobalVariables.TOTAL_COLORS - i));
			m_ColorIndex[i] = indices[index];

			if ( !repeatable )
			{
				for( int j = 0; j < GlobalVariables.TOTAL_COLORS - i; ++j)
				{
					if ( indices[j] == m_ColorIndex[i] )
					{
						indices.RemoveAt(j);
						break;
					}
				}
			}
		}
	}

	public int[] GetCode()
	{
		return m_ColorIndex;
	}

	public int GetCodeAtTile( int tileIndex )
	{
		return m_ColorIndex[tileIndex];
	}

	public bool CheckCode( int[] colorIndex, ref int correctCount, ref int halfCorrectCount )
	{
		correctCount = 0;
		halfCorrectCount = 0;
		// guessMatched marks guess slots already scored, and checkArray marks code slots already
		// used, so each slot counts at most once.
		bool[] guessMatched = new bool[4];
		bool[] checkArray = new bool[4];

		for (int i = 0; i < 4; ++ i)
		{
			if ( m_ColorIndex[i] == colorIndex[i])
			{
				guessMatched[i] = true;
				checkArray[i] = true;
				correctCount ++;
			}
		}

		// Take code 1,2,2,3 and guess 2,2,4,4. The first pass scores slot 1 as exact. Here the
		// guess's first 2 finds the unused code slot 2, which gives 1 exact and 1 half.
		for (int i = 0; i < 4; ++ i)
		{
			if ( guessMatched[i])
				continue;

			for (int j = 0; j < 4; ++ j)
			{
				if ( checkArray[j] )
					continue;

				if( m_ColorIndex[j] == colorIndex[i])
				{
					checkArray[j] = true;
					guessMatched[i] = true;
					halfCorrectCount ++;
					break;
				}
			}
		}

		return (correctCount == 4);
	}
}
