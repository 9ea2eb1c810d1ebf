using System;
using Obratia.Soa.Vocabulary;
using Xunit;

namespace Obratia.Soa.Tests.Core
{
    public class SmokeTests
    {
        [Fact]
        public void PropertyKeepsValue()
        {
            var p = new Property(Guid.NewGuid(), typeof(int));
            p.Value = 5;
            Assert.Equal("5", p.ValueString);
            Assert.Equal(5, p.GetValueAs<int>());
        }
    }
}
