/*
 * Provides a per-culture string localizer backed by an in-memory dictionary, plus an options class
 * carrying a path. Lookups lowercase the requested name, so stored keys must already be lower case
 * to be found. A miss returns the lowercased name itself, flagged as not found. Requests for
 * parent cultures or for another culture are handed to the owning SysatoStringLocalizer.
 */
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Builder;
using Sysato.AspNetCore.Modular;
using Moonlit.App;
using Microsoft.Extensions.Logging;
using Moonlit.Logging;
using Microsoft.Extensions.Primitives;
using System.Collections;
using System.Resources;
using System.Globalization;
using System.IO;
using Microsoft.Extensions.Options;

namespace Sysato.AspNetCore.Localization
{
    public class SysatoLocalizationOptions
    {
        public string Path { get; set; }
    }
    class SysatoCultureStringLocalizer : IStringLocalizer
    {
        public string CultureName { get; }

        private readonly SysatoStringLocalizer _parentLocalizer;

        /// <summary>
        /// Maps lower-case keys to translated text; the constructor stores the caller's dictionary
        /// reference rather than a copy.
        /// </summary>
        private readonly Dictionary<string, string> _langs;
        public SysatoCultureStringLocalizer(string culture, Dictionary<string, string> langs, SysatoStringLocalizer parentLocalizer)
        {
            this.CultureName = culture;
            this._langs = langs;
            this._parentLocalizer = parentLocalizer;
        }


        public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures)
        {
            // Parent-culture listing is delegated entirely to the parent localizer, called with
            // false; this culture's own entries are not added to that result.
            if (includeParentCultures)
            {
                return this._parentLocalizer.GetAllStrings(false);
            }

            // Select is deferred, so the entries reflect the dictionary at the time the caller
            // enumerates them.
            return this._langs.Select(k => new LocalizedString(k.Key, k.Value, false));
        }

        /// <summary>
        /// 获取文案
        /// </summary>
        /// <param name="name">Default value text</param>
        /// <returns></returns>
        LocalizedString IStringLocalizer.this[string name]
        {
            get
            {
                name = name.ToLowerInvariant();
                if (_langs.TryGetValue(name, out string lang))
                {
                    return new LocalizedString(name, lang);
                }
                else
                {
                    // Example: a miss on "Save" yields a LocalizedString whose name and value are
                    // both "save" and whose resource-not-found flag is true.
                    return new LocalizedString(name, name, true);
                }
            }
        }

        /// <summary>
        /// 格式化获取一条文案
        /// </summary>
        /// <param name="name">Default format</param>
        /// <param name="arguments">args</param>
        /// <returns></returns>
        LocalizedString IStringLocalizer.this[string name, params object[] arguments]
        {
            get
            {
                // Keys are matched in lower case, as in the single-argument indexer.
                name = name.ToLowerInvariant();
                if (_langs.TryGetValue(name, out string lang))
                {
                    // Example: a stored "{0} items" with argument 3 gives "3 items"; on a miss the
                    // arguments are ignored and the lowercased name is returned unformatted.
                    lang = string.Format(lang, arguments);
                    return new LocalizedString(name, lang);
                }
                else
                {
                    return new LocalizedString(name, name, true);
                }
            }
        }

        /// <summary>
        /// 获取这文化区文案
        /// </summary>
        /// <param name="culture"></param>
        /// <returns></returns>
        public IStringLocalizer WithCulture(CultureInfo culture)
        {
            // Cultures match by Name, e.g. "en-US"; any other culture, including a neutral "en",
            // is resolved by the parent localizer.
            if (this.CultureName == culture.Name)
            {
                return this;
            }
            return this._parentLocalizer.WithCulture(culture);
        }
    }
}
