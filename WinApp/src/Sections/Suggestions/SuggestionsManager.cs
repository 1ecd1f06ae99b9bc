/*
 * Keeps a shared registry of ISuggestion objects and returns the first one whose IsErrorMatch
 * accepts a given error text. Registration and lookup lock the same list, so they do not
 * interleave. Suggestions already in the list, as judged by Contains, are skipped on registration.
 * Registration order decides which suggestion wins when several match.
 */
using System.Collections.Generic;

namespace WinApp.Sections.Suggestions
{
    public class SuggestionsManager
    {
        private static SuggestionsManager instance = new SuggestionsManager();

        public static SuggestionsManager Instance
        {
            get
            {
                return instance;
            }
        }

        private List<ISuggestion> mobjSuggestionsList = new List<ISuggestion>();

        public SuggestionsManager()
        {

        }

        public void RegisterSuggestion(ISuggestion suggestion)
        {
            lock (mobjSuggestionsList)
            {
                if (!mobjSuggestionsList.Contains(suggestion))
                {
                    mobjSuggestionsList.Add(suggestion);
                }
            }
        }

        public ISuggestion GetSugestionByError(string errorText)
        {
            lock (mobjSuggestionsList)
            {
                // The first match in registration order is returned; null comes back if the list
                // is empty or nothing matches.
                foreach (var item in mobjSuggestionsList)
                {
                    if (item.IsErrorMatch(errorText))
                    {
                        return item;
                    }
                }
            }
            return null;
        }

    }
}
