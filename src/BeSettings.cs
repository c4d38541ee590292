/*
 * Holds a shared static table of float settings. selected picks a row, and column 0 of that row is
 * read and written; writes are seen by every caller.
 */
using UnityEngine;

public static class BeSettings {
	/// <summary>
	/// Each row has four values, and the last one is the row's own index, 0–14.
	/// </summary>
	static float[ , ] settings = new float[ , ] 
	{
		{		0.25f,		20,			200,		0		},//velocità
		{		0.1f,		0,			360,		1		},//angolo iniziale
		{		3f,			0,			3,			2		},//pausa
		{		10f,		0,			360,		3		},//angolo finale
		{		0f,			0,			0,			4		},
		{		0f,			0,			0,			5		},
		{		0f,			0,			0,			6		},
		{		0f,			0,			0,			7		},
		{		0f,			0,			0,			8		},
		{		0f,			0,			0,			9		},
		{		0f,			0,			0,			10		},
		{		0f,			0,			0,			11		},
		{		0f,			0,			0,			12		},
		{		0f,			0,			0,			13		},
		{		0f,			0,			0,			14		}
	};

	/// <summary>
	/// Any value outside 0–14 makes both accessors throw IndexOutOfRangeException.
	/// </summary>
	public static int selected = 0;

	public static void setVelocity(float v){
		settings[selected, 0] = v;
	}

	public static float getVelocity(){
		return settings[selected, 0];
	}
}
