/*
 * Exercises condition binding, evaluation, file-name tokens and licence features through xUnit
 * facts, each building its own objects so no state is shared between tests. Conditions are kept in
 * a local Repository or a Context and keyed by Guid. Parameters, variables and evaluations refer
 * to a condition only by that Guid, and the resolver, evaluator or parser under test looks it up
 * and reads its value. The WithId extension gives a second condition the identifier of a first, so
 * a lookup by that key finds the second one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obratia.Soa.IO;
using Obratia.Soa.Reflection;
using Obratia.Soa.Vocabulary;
using Obratia.Soa.Vocabulary.Tokens;
using Xunit;
using Codec = Obratia.Soa.Vocabulary.Codec;

namespace Obratia.Soa.Tests.Core
{
    // L6-L9: binding variables, conditions, tokens, licence features.
    public class WorkflowTests
    {
        /// <summary>
        /// Minimal IConditionRepository over a ConditionList: Lookup returns whatever the list's
        /// Guid indexer yields, and the missing-condition test relies on an empty instance of it.
        /// </summary>
        class Repository : IConditionRepository
        {
            public readonly ConditionList Conditions = new ConditionList();
            public Condition Lookup(Guid identifier) { return Conditions[identifier]; }
        }

        /// <summary>
        /// Builds a named condition of the given type; a null value leaves Value as the constructor
        /// set it, which the default test below shows comes from DefaultValue.
        /// </summary>
        static Condition NewCondition(Type type, object value, string name = "var")
        {
            var c = new Condition(type) { Name = name };
            if (value != null)
                c.Value = value;
            return c;
        }

        [Fact]
        public void L6_ResolverBindsVariablesIntoParameters()
        {
            var repo = new Repository();
            var bitrate = NewCondition(typeof(int), 7000);
            var label = NewCondition(typeof(int), 2);
            repo.Conditions.Add(bitrate);
            repo.Conditions.Add(label);

            var codec = new Codec();
            var p = codec.AddParameter(Guid.NewGuid(), typeof(int), true);
            p.Value = 1;                                   // read once, so it is cached
            Assert.Equal(1, p.Value);
            // The binding is set after the value was cached, so the final assert proves the
            // resolver replaces the cached 1 with the bound 7000.
            p.Condition = new GuidField(bitrate.Identifier);
            // The label condition holds 2, and this exclusive string parameter offers low, mid and
            // high, so binding picks index 2 and gives "high" rather than the number itself.
            var text = codec.AddParameter(Guid.NewGuid(), typeof(string), true);
            text.IsExclusive = true;
            text.AddOptionalValue("low");
            text.AddOptionalValue("mid");
            text.AddOptionalValue("high");
            text.Condition = new GuidField(label.Identifier);

            // Walks the codec using its runtime type; each parameter whose Condition GuidField
            // names a repository entry takes that condition's value.
            Resolver.ResolveElement(codec, codec.GetType(), repo);

            Assert.Equal(7000, p.Value);
            Assert.Equal("high", text.Value);
        }

        public class Holder
        {
            [System.Xml.Serialization.XmlElement]
            public List<object> Items { get; set; }
        }

        [Fact]
        public void L6_ResolverWritesABoundListItemBackInItsOwnPlace()
        {
            var repo = new Repository();
            var bitrate = NewCondition(typeof(int), 9);
            repo.Conditions.Add(bitrate);
            var p = new Parameter(Guid.NewGuid(), typeof(int), true) { Condition = new GuidField(bitrate.Identifier) };
            // The list mixes a non-parameter item with a bound parameter, so the resolver has to
            // step over "x" and leave its result at index 1 as the same instance, not as a copy or
            // a shifted entry.
            var holder = new Holder { Items = new List<object> { "x", p } };

            Resolver.ResolveElement(holder, typeof(Holder), repo);

            Assert.Equal("x", holder.Items[0]);
            Assert.Same(p, holder.Items[1]);
            Assert.Equal(9, p.Value);
        }

        [Fact]
        public void L6_ResolveReportsMissingCondition()
        {
            var action = new Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Assemble();
            var transcoder = new Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Transcoder();
            // The parameter is bound to a fresh Guid that no repository holds.
            transcoder.AddParameter(Guid.NewGuid(), typeof(int), true).Condition = new GuidField(Guid.NewGuid());
            action.Transcoders.Add(transcoder);

            // The flag starts true so only the resolver can turn it false; ExtractConditionGuids
            // still finds that single bound Guid even though it cannot be resolved.
            bool ok = true;
            Resolver.Resolve(action, action.GetType(), new Repository(), ref ok);
            Assert.False(ok);

            Assert.Single(Resolver.ExtractConditionGuids(action, action.GetType()));
        }

        [Fact]
        public void L6_ExtractAndSetParametersById()
        {
            var codec = new Codec();
            var id = Guid.NewGuid();
            codec.AddParameter(id, typeof(string)).Value = "in";
            // ExtractParameter finds the parameter with this Guid, and SetParameters writes lookup
            // results into parameters of the given TypeCode; the codec's indexer reads the new
            // value back.
            Assert.Equal("in", Resolver.ExtractParameter(codec, codec.GetType(), id).ValueString);

            Resolver.SetParameters(codec, codec.GetType(), Obratia.Soa.Vocabulary.TypeCode.String,
                new List<ParameterLookupResult> { new ParameterLookupResult(id, "out") });
            Assert.Equal("out", codec[id].Value);
        }

        // Media and Store items were listed twice.
        [Fact]
        public void L6_ItemsAvailableListsEachItemOnce()
        {
            // One Media and one Store are offered: GetItemsAvailable should count two and
            // GetMediaAvailable keep only the Media.
            var design = new Design { ItemsAvailable = new Item[] { new Obratia.Soa.Vocabulary.Media(), new Store() } };
            var action = new Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Assemble();
            Assert.Equal(2, action.GetItemsAvailable(design).Count);
            Assert.Single(action.GetMediaAvailable(design));
        }

        /// <summary>
        /// Stub IActionDesign whose ItemsAvailable is whatever the test assigns.
        /// </summary>
        class Design : IActionDesign
        {
            public IEnumerable<Item> ItemsAvailable { get; set; }
        }

        // A HashSet was compared with an array by Equals, so the same kinds always raised a change.
        [Fact]
        public void L6_NamedInputKindsNotifyOnlyOnChange()
        {
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            var input = new NamedInput { Kinds = new[] { a, b } };
            int changes = 0;
            input.PropertyChanged += (s, e) => changes++;
            // The same two Guids in reverse order count as no change, so Kinds is compared as a
            // set; dropping one Guid raises exactly one notification.
            input.Kinds = new[] { b, a };
            Assert.Equal(0, changes);
            input.Kinds = new[] { a };
            Assert.Equal(1, changes);
        }

        [Fact]
        public void L7_ServiceEvaluatesContextConditions()
        {
            var reference = NewCondition(typeof(int), 5, "cores");
            var service = new Service();
            service.Evaluations.Add(new Evaluation { Condition = reference, Operator = Operator.GreaterThan, Merit = 3 });

            var context = new Context();
            // The context holds a different Condition object carrying the reference's identifier,
            // so lookup is by Guid, not by instance; 8 > 5 earns the merit 3.
            context.Conditions.Add(NewCondition(typeof(int), 8, "cores").WithId(reference.Identifier));
            int score;
            Assert.True(service.EvaluateContext(context, out score));
            Assert.Equal(3, score);

            // 4 is not greater than 5, so the score falls to 0, yet EvaluateContext still returns
            // true because an unmet evaluation that is not required only withholds its merit.
            context.Conditions[reference.Identifier].Value = 4;
            Assert.True(service.EvaluateContext(context, out score));
            Assert.Equal(0, score);

            // Once that evaluation is required, the same unmet comparison makes the whole
            // evaluation return false.
            service.Evaluations[0].IsRequired = true;
            Assert.False(service.EvaluateContext(context, out score));
        }

        [Fact]
        public void L7_MethodEvaluationOperatorsAndDefaults()
        {
            var names = NewCondition(typeof(string), "alpha,beta");
            var evals = new EvaluationList
            {
                new Evaluation { Condition = names, Operator = Operator.IsContainedIn, IsRequired = true, Merit = 2 },
                new Evaluation { Condition = NewCondition(typeof(string), "A*"), Operator = Operator.Equality, UseWildcards = true, IgnoreCase = true, Merit = 5 },
            };
            // The bound "beta" is found in the reference "alpha,beta", and "alpha" matches "A*"
            // with wildcards and case ignored, so both merits add: 2 + 5 = 7.
            var conds = new ConditionList { NewCondition(typeof(string), "beta").WithId(names.Identifier) };
            conds.Add(NewCondition(typeof(string), "alpha").WithId(evals[1].Identifier));

            int score;
            Assert.True(Method.EvaluateConditions(Guid.Empty, evals, conds, null, out score));
            Assert.Equal(7, score);

            // "gamma" is not in "alpha,beta" and that evaluation is required, so the result is
            // false; a null condition list also fails, while an empty evaluation list passes even
            // with null conditions.
            conds[names.Identifier].Value = "gamma";
            Assert.False(Method.EvaluateConditions(Guid.Empty, evals, conds, null, out score));
            Assert.False(Method.EvaluateConditions(Guid.Empty, evals, null, null, out score));
            Assert.True(Method.EvaluateConditions(Guid.Empty, new EvaluationList(), null, null, out score));

            // With no condition to compare, Evaluate returns Default; a string condition against
            // an int reference evaluates false even though its text is "1".
            var missing = new Evaluation { Condition = NewCondition(typeof(int), 1), Default = true };
            Assert.True(missing.Evaluate((Condition)null));
            Assert.False(missing.Evaluate(NewCondition(typeof(string), "1")));

            // The default went into the unbound value the constructor made.
            Assert.Equal(42, new Condition(typeof(int)) { DefaultValue = 42 }.Value);
        }

        [Fact]
        public void L8_TokenParserBuildsFileName()
        {
            var shot = NewCondition(typeof(string), "Shot12");
            var context = new Context();
            context.Conditions.Add(shot);
            // The document joins the base file name, literal text and a variable bound to shot's
            // Guid; the variable's own Value is the fallback once the context no longer holds that
            // condition.
            var doc = new TokensDocument(new FilenameBase(), new Literal { Value = "_" },
                new Variable { Value = "unbound", Condition = new GuidField(shot.Identifier) },
                new Literal { Value = ".mov" });

            Assert.Equal("clip_Shot12.mov", SoaTokenParser.Instance.Parse("clip", doc, context));
            // The trailing delegate formats the bound condition's text, here upper-casing it to
            // give "clip_SHOT12.mov".
            Assert.Equal("clip_SHOT12.mov", SoaTokenParser.Instance.Parse("clip", doc, context, true, null, c => c.ValueString.ToUpperInvariant()));

            context.Conditions.Clear();
            Assert.Equal("clip_unbound.mov", SoaTokenParser.Instance.Parse("clip", doc, context));

            // A slash in a literal makes the overload taking a base name throw
            // SoaTokenParserError, while the overload without one returns the text unchanged.
            var bad = new TokensDocument(new Literal { Value = "a/b" });
            Assert.Throws<SoaTokenParserError>(() => SoaTokenParser.Instance.Parse("x", bad, context));
            Assert.Equal("a/b", SoaTokenParser.Instance.Parse(bad, context));
        }

        [Fact]
        public void L9_LicenseFeaturesOfEnabledParts()
        {
            // top holds an enabled child and a disabled filter; ResolveLicense gathers the
            // features of top and child only, so "off" is left out.
            var top = new Codec { Feature = new Feature(Guid.NewGuid(), "top") };
            var child = new Codec { Feature = new Feature(Guid.NewGuid(), "child") };
            var off = new Filter { Feature = new Feature(Guid.NewGuid(), "off"), Enabled = false };
            top.Components.Add(child);
            top.Components.Add(off);

            var resolver = new LicenseResolver();
            var features = resolver.ResolveLicense(top, top.GetType());
            Assert.Equal(new[] { "child", "top" }, features.Select(f => f.Name).OrderBy(n => n));

            // The signature is repeatable for an unchanged tree and changes when a nested feature
            // changes, so it covers the children's features, not only the root's.
            Guid sig = resolver.SignComponent(top, top.GetType());
            Assert.Equal(sig, resolver.SignComponent(top, top.GetType()));
            child.Feature = new Feature(Guid.NewGuid(), "other");
            Assert.NotEqual(sig, resolver.SignComponent(top, top.GetType()));

            // A byte was read at one index and written at another, so these two collided.
            child.Feature = new Feature(new Guid("00000002-0000-0000-0000-000000000000"), "a");
            sig = resolver.SignComponent(top, top.GetType());
            child.Feature = new Feature(new Guid("00000003-0100-0000-0000-000000000000"), "b");
            Assert.NotEqual(sig, resolver.SignComponent(top, top.GetType()));
        }

        // The returned list was the resolver's own, emptied by the next call.
        [Fact]
        public void L9_ResolvedListSurvivesTheNextCall()
        {
            var a = new Codec { Feature = new Feature(Guid.NewGuid(), "a") };
            var b = new Codec();
            var resolver = new LicenseResolver();
            // b has no feature, so the second call resolves nothing; first must still hold a's
            // single feature afterwards.
            var first = resolver.ResolveLicense(a, a.GetType());
            resolver.ResolveLicense(b, b.GetType());
            Assert.Single(first);
        }
    }

    static class ConditionTestExtensions
    {
        /// <summary>
        /// Sets Identifier in place and returns the same condition, so a copy can be keyed like
        /// another condition inside an initialiser or an Add call.
        /// </summary>
        public static Condition WithId(this Condition c, Guid id)
        {
            c.Identifier = id;
            return c;
        }
    }
}
