/*
 * Unit tests, run in this process, for a growable circular buffer, the localisation text table and
 * language list with their JSON stubs, and a seeded hash over bytes and ints. Each test makes a
 * short scripted series of calls and checks the results by value.
 */
using System.Collections.Generic;
using System.Text;
using App.Collections;
using WelteLor.Localization;
using WelteLor.MathHelper;
using WelteLor.Serialization;
using Xunit;

namespace Tests
{
    public class CircularBufferTests
    {
        [Fact]
        public void KeepsOrderAcrossWrapAndGrowth()
        {
            // With capacity 4, enqueuing 1 to 3, dequeuing 1, then adding 4 and 5 leaves four
            // items, so the buffer is full. Push then puts 0 at the front, giving 0, 2, 3, 4, 5 in
            // the grown buffer.
            var buffer = new CircularBuffer<int>(4);
            buffer.Enqueue(1);
            buffer.Enqueue(2);
            buffer.Enqueue(3);
            Assert.True(buffer.TryDequeue(out var first));
            Assert.Equal(1, first);
            buffer.Enqueue(4);
            buffer.Enqueue(5); // wraps to slot 0
            buffer.Push(0);    // full: grows by 16, then goes in front
            Assert.Equal(20, buffer.Capacity);
            Assert.Equal(new[] { 0, 2, 3, 4, 5 }, buffer.ToArray());
            Assert.Equal(3, buffer.PeekAt(2));
            Assert.True(buffer.Contains(5));
            Assert.False(buffer.Contains(1));

            var drained = new List<int>();
            // DrainTo returns how many items it moved and leaves the buffer empty, so the next
            // TryDequeue fails.
            Assert.Equal(5, buffer.DrainTo(drained));
            Assert.Equal(new[] { 0, 2, 3, 4, 5 }, drained);
            Assert.False(buffer.TryDequeue(out _));

            buffer.Enqueue(7);
            buffer.Clear();
            Assert.Equal(0, buffer.Count);
        }
    }

    public class TextTableTests
    {
        [Fact]
        public void LooksUpKeysAndReadsBackItsStub()
        {
            var table = Localizer.GetInstance().GetText();
            // A missing key gives the not-set text with the key inside it, rather than null.
            Assert.Equal("NOT SET#NULL:title_missing!", table.Lookup("title"));

            var json = TextTable.CreateStubJson();
            Assert.Contains("\"gb\"", json);
            var loaded = JsonIO.Deserialize<TextTable>(json);
            Assert.Equal("THIS IS A STUB", loaded.Lookup("STUB"));
            Assert.Equal("NOT SET", loaded.GetNotSetText());

            Assert.True(loaded.HasSameKeys(JsonIO.Deserialize<TextTable>(json)));
            // The key comparison fails in both directions between the stub and the default table.
            Assert.False(loaded.HasSameKeys(table));
            Assert.False(table.HasSameKeys(loaded));
        }

        [Fact]
        public void DeserializeOfBrokenTextGivesNull()
        {
            Assert.Null(JsonIO.Deserialize<TextTable>("{ not json"));
        }
    }

    public class LanguageListTests
    {
        [Fact]
        public void BlankJsonReadsBackWithEnglish()
        {
            var json = LanguageList.BlankJson();
            Assert.DoesNotContain("\"List\"", json);
            var list = JsonIO.Deserialize<LanguageList>(json);

            // Index 5 is past the only entry, yet it still gives English, so an out-of-range index
            // falls back instead of throwing.
            list.LanguageAt(0, out var lang, out var code);
            Assert.Equal(("English", "en-us"), (lang, code));
            list.LanguageAt(5, out lang, out code);
            Assert.Equal(("English", "en-us"), (lang, code));
            Assert.Equal("Available Languages:\nEnglish\n", list.ToString());
        }
    }

    public class XXHashTests
    {
        [Fact]
        public void MatchesPublishedValuesAndIsStable()
        {
            var hash = new XXHash(0);
            Assert.Equal(0x02CC5D05u, hash.HashBytes(new byte[0]));
            Assert.Equal(0x32D153FFu, hash.HashBytes(Encoding.ASCII.GetBytes("abc")));

            foreach (var x in new[] { 0, 1, -7, 123456789 })
            {
                // HashInt of a value must equal HashInts of that single value, for negative and
                // large inputs as well.
                Assert.Equal(hash.HashInts(x), hash.HashInt(x));
            }
            // HashInts hashes the ints' little-endian bytes.
            Assert.Equal(0xF3BB7693u, hash.HashInts(1));
            Assert.Equal(0x690B83DBu, hash.HashInts(1, 2));
            // Different seeds must give different hashes for the same input.
            Assert.NotEqual(new XXHash(1).HashInt(5), new XXHash(2).HashInt(5));
        }
    }
}
