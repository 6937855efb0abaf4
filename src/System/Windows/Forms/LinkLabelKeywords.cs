/*
 * A link label that makes every case-insensitive occurrence of its keywords in its text a link.
 * The Keywords property parses a comma-separated string into a private list. Both that setter and
 * every text change rebuild the Links collection through UpdateLinks, so links always match the
 * current text and keyword set.
 */
using System.ComponentModel;
using System.Reflection;

// ReSharper disable once CheckNamespace
namespace System.Windows.Forms // NOSONAR
{
    /// <summary>
    /// A LinkLabel control that automatically links keywords
    /// </summary>
    [DesignerCategory("code")]
    [Obfuscation(Exclude = false, Feature = "preset(maximum)")]
    public class LinkLabelKeywords : LinkLabel
    {
        /// <summary>
        /// List of keywords in the label
        /// </summary>
        readonly List<string> keywords = new List<string>();

        /// <summary>
        /// Gets or sets a comma-separated list of keywords
        /// </summary>
        /// <value>The keywords.</value>
        [Description("A comma-separated list of keywords"), Category("Appearance")]
        public string Keywords
        {
            // The list is created with the field and never set to null, so this returns the
            // trimmed keywords joined by bare commas; " a , b" reads back as "a,b".
            get
            {
                if (keywords != null)
                {
                    return String.Join(",", keywords);
                }
                return String.Empty;
            }
            set
            {
                keywords.Clear();
                if (!String.IsNullOrEmpty(value))
                {
                    foreach (string keyword in value.Split(','))
                    {
                        var trimmedKeyword = keyword.Trim();
                        // A keyword contained in another, in either order, throws, since their links
                        // would overlap; so do "ipsum 1,ipsum", "ipsum,ipsum 1" and a repeated
                        // keyword. On a throw, the list keeps the entries added so far and the links
                        // are not rebuilt.
                        if (keywords.Any(k => k.IndexOf(trimmedKeyword, StringComparison.InvariantCultureIgnoreCase) >= 0
                            || trimmedKeyword.IndexOf(k, StringComparison.InvariantCultureIgnoreCase) >= 0))
                        {
                            throw new ArgumentOutOfRangeException("Keywords", "One keyword is contained in another");
                        }
                        keywords.Add(trimmedKeyword);
                    }
                }
                UpdateLinks();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // The base call comes first so that Text already holds the new value when the links
            // are rebuilt.
            UpdateLinks();
        }

        //update the Links array (according to the Keywords property)
        void UpdateLinks()
        {
            // Clearing first removes links left over from the previous text or keywords, including
            // when the text is now empty.
            Links.Clear();
            //no keywords, stop here
            if (keywords == null || string.IsNullOrEmpty(Text))
            {
                return;
            }
            foreach (var keyword in keywords)
            {
                // An empty keyword must be skipped: IndexOf would match it at the same index
                // forever, because the index would advance by zero.
                if (keyword.Length > 0)
                {
                    var index = 0;
                    //the Keywords setter refuses a keyword contained in another, so two keywords never match at the same index
                    do
                    {
                        //find the next index
                        index = Text.IndexOf(keyword, index, StringComparison.InvariantCultureIgnoreCase);
                        if (index >= 0)
                        {
                            Links.Add(index, keyword.Length);
                            // Searching resumes after the match, so matches of one keyword never
                            // overlap; for example, "aa" in "aaaa" links positions 0 and 2.
                            index += keyword.Length;
                        }
                        else
                        {
                            // With no further match, this ends the do-while loop.
                            index = Text.Length;
                        }
                    } while (index < Text.Length);
                }
            }
        }
    }
}
