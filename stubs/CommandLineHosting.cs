// Small working replacement for System.CommandLine.Hosting (not served): the one extension method the program calls.
using System.Collections.Generic;
using System.CommandLine.Parsing;
using Microsoft.Extensions.Configuration;

namespace System.CommandLine.Hosting
{
    public static class DirectiveConfigurationExtensions
    {
        /// <summary>Adds each <c>[name:key=value]</c> directive of the command line as the configuration key <c>key</c>.</summary>
        public static IConfigurationBuilder AddCommandLineDirectives(this IConfigurationBuilder builder, ParseResult result, string name)
        {
            if (!result.Directives.TryGetValues(name, out IEnumerable<string>? values)) return builder;
            var settings = new List<KeyValuePair<string, string?>>();
            foreach (string value in values)
            {
                int split = value.IndexOf('=');
                settings.Add(split < 0 ? new(value, "") : new(value[..split], value[(split + 1)..]));
            }
            return builder.AddInMemoryCollection(settings);
        }
    }
}
