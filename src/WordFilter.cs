/*
 * Checks text against a case-insensitive blacklist. Keywords are trimmed and lowered when stored,
 * and FindFirst looks up every substring of the lowered text in the set.
 */
using System.Collections;
using System.Collections.Generic;

public class WordFilter
{
    private HashSet<string> m_bad_word = new HashSet<string>();

    public void SetKeywords(ICollection<string> words) {
        foreach (var word in words) {
            m_bad_word.Add(word.Trim().ToLower());
        }
    }

    public bool FindFirst(string text) {
        text = text.ToLower();

        for (int i = 0; i < text.Length; ++i) {
            // Tries every length from each start, so text of length L costs L(L+1)/2 lookups ("ab"
            // gives "a", "ab", "b"); empty text returns false.
            for (int n = 1; n <= text.Length - i; ++n) {
                var word = text.Substring(i, n);
                if (m_bad_word.Contains(word)) {
                    return true;
                }
            }
        }
        return false;
    }
}
