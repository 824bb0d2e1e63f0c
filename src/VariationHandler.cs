using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <para>This class saves all variations possible within a project / objekt.</para>
/// 
/// <para>Use apply(), applyNext(), applyPrevious() or applyAtIndex() to apply a variation.</para>
/// </summary>
[System.Serializable]
public class VariationHandler : MonoBehaviour
{
	/// <summary>
	/// Indices into this list are zero-based; applyNext and applyPrevious wrap at either end. An
	/// empty list makes every apply call throw.
	/// </summary>
	public List<Variation> variations;
	private int current;

	/// <summary>
	/// Applies the next (current + 1) variation. If the current variation is the last in the list, the first one is going to be applied.
	/// </summary>
	public void applyNext()
	{
		// Wraps to 0 after the last entry, e.g. with 3 variations the order is 0, 1, 2, 0.
		current++;

		if (current == variations.Count)
		{
			current = 0;
		}

		variations [current].apply ();
	}

	/// <summary>
	/// Applies the previous (current - 1) variation. If the current variation is the first in the list, the last one is going to be applied.
	/// </summary>
	public void applyPrevious()
	{
		// Wraps to the last entry before 0, e.g. with 3 variations, going back from 0 gives 2.
		current--;

		if (current == -1)
		{
			current = variations.Count -1;
		}

		variations [current].apply ();
	}

	/// <summary>
	/// Returns the current variation.
	/// </summary>
	/// <returns>The current variation.</returns>
	/// <example>Variation variation. variation.getCurrent();</example>
	public Variation getCurrent()
	{
		// Starts at 0 until some apply call changes it.
		return variations [current];
	}

	/// <summary>
	/// Returns all variations.
	/// </summary>
	/// <returns>All variations.</returns>
	/// <example>List<Variation> ListOfVariations. ListOfVariations = variation.getVariations();</example>
	public List<Variation> getVariations()
	{
		return variations;
	}

	/// <summary>
	/// Applies the variation at a specific position in the variations list.
	/// </summary>
	/// <param name="index">The index.</param>
	public void applyAtIndex(int index) 
	{
		// The index is not checked; an index outside the list throws, and current then already
		// holds that index.
		current = index;
		variations [current].apply ();
	}
}
