/*
 * Process-wide registry, built once in the static constructor, that maps each Token subclass in
 * this assembly to a TokenFormatProvider<> for it. Token's constructor asks it for a provider when
 * given none.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;

namespace Obratia.Soa.Vocabulary.Tokens
{
    public class TokenFormatProviderService
    {
        private static readonly TokenFormatProviderService instance;
        private readonly Dictionary<Type, ITokenFormatProvider> formatProviders = new Dictionary<Type, ITokenFormatProvider>();

        private TokenFormatProviderService()
        {
            SetupFormatProviders();
        }

        static TokenFormatProviderService()
        {
            instance = new TokenFormatProviderService();
        }

        public static TokenFormatProviderService Instance
        {
            get { return instance; }
        }

        public ITokenFormatProvider GetProvider(Type type)
        {
            // Types without an entry get the formats for Literal. For example,
            // GetProvider(typeof(string)) returns a new Literal provider.
            ITokenFormatProvider provider = new TokenFormatProvider<Literal>();
            if (formatProviders.ContainsKey(type))
            {
                provider = formatProviders[type];
            }
            return provider;
        }

        private void SetupFormatProviders()
        {
            // Any exception, such as a type that fails to load, is swallowed. Types registered
            // before it keep their providers, and the rest fall back to Literal.
            try
            {
                Type[] types = System.Reflection.Assembly.GetExecutingAssembly().GetTypes();
                foreach (Type type in types)
                {
                    if (type.IsSubclassOf(typeof(Token)))
                    {
                        formatProviders.Add(type, Activator.CreateInstance(typeof(TokenFormatProvider<>).MakeGenericType(new Type[] { type })) as ITokenFormatProvider);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
