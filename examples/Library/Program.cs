// The library's part as a caller uses it, on the words given on the command line:
//   dotnet run --project examples/Library -- [--seed N] [WORD...]
// CircularBuffer<string> takes each word at its back and again at its front, past its capacity of 4, and is
// dequeued; TextTable and the Localizer's table look up STUB and each word; LanguageList reads back its blank
// JSON; XXHash (seed N, 0 by default) hashes each word's UTF-8 bytes and the words' lengths.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using App.Collections;
using WelteLor.Localization;
using WelteLor.MathHelper;
using WelteLor.Serialization;

namespace Library {
    public static class Program {
        public static int Main(string[] args) {
            var words = new List<string>(args);
            var seed = 0;
            var option = words.IndexOf("--seed");
            if (option >= 0 && option + 1 < words.Count) {
                seed = int.Parse(words[option + 1]);
                words.RemoveRange(option, 2);
            }

            var buffer = new CircularBuffer<string>(4);
            foreach (var word in words) buffer.Enqueue(word);
            foreach (var word in words) buffer.Push(word);
            Console.WriteLine("CircularBuffer: Count " + buffer.Count + ", Capacity " + buffer.Capacity);
            var order = new List<string>();
            string item;
            while (buffer.TryDequeue(out item)) order.Add(item);
            Console.WriteLine("TryDequeue: " + string.Join(" ", order));

            var stub = JsonIO.Deserialize<TextTable>(TextTable.CreateStubJson());
            var localized = Localizer.GetInstance().GetText();
            foreach (var key in new[] { "STUB" }.Concat(words)) {
                Console.WriteLine("TextTable " + key + ": " + stub.Lookup(key) + " | Localizer: " + localized.Lookup(key));
            }
            Console.WriteLine("HasSameKeys as a fresh table: TextTable " + stub.HasSameKeys(new TextTable())
                + ", Localizer " + localized.HasSameKeys(new TextTable()));

            var languages = JsonIO.Deserialize<LanguageList>(LanguageList.BlankJson());
            string lang, code;
            languages.LanguageAt(0, out lang, out code);
            Console.WriteLine("LanguageAt(0): " + lang + " " + code);
            Console.Write(languages.ToString());

            var hash = new XXHash(seed);
            foreach (var word in words) {
                Console.WriteLine("HashBytes(" + word + "): " + hash.HashBytes(Encoding.UTF8.GetBytes(word)).ToString("X8"));
            }
            Console.WriteLine("HashInts(" + string.Join(", ", words.Select(w => w.Length)) + "): "
                + hash.HashInts(words.Select(w => w.Length).ToArray()).ToString("X8"));
            return 0;
        }
    }
}
