// Stand-in for the maker's translation library, which cannot be had: words from this assembly's
// Translator.resx, looked up for the current UI culture.
using System.Resources;

namespace CALRIRIX.GeneralFunctionLibrary.Translator
{
    public class Translator
    {
        private static readonly Translator s_instance = new Translator();
        private readonly ResourceManager m_words = new ResourceManager("CALRIRIX.Translator", typeof(Translator).Assembly);

        public static Translator Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// The word stored under the key, or the key itself when there is none.
        /// </summary>
        public string GetWord(string key)
        {
            return m_words.GetString(key) ?? key;
        }
    }
}
