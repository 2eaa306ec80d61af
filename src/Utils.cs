/*
 * Static helper that looks up localized text by key through I2 Localization.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Localize
/// </summary>
public class Utils
{
    private Utils()
    {
    }

	// ローカライズされたテキストを返す
	public static string Localize(string key)
	{
		return I2.Loc.ScriptLocalization.Get(key);
	}
}
