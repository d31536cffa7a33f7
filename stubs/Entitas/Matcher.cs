// Replacement for Entitas, written from this game's calls: Matcher<T>.AllOf, equal by its component indices so that a context keeps one group per matcher.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Entitas {

    public class Matcher<TEntity> : IAllOfMatcher<TEntity> where TEntity : class, IEntity {

        int[] _allOfIndices;
        int _hash;

        public string[] componentNames { get; set; }

        public int[] indices { get { return _allOfIndices; } }
        public int[] allOfIndices { get { return _allOfIndices; } }

        Matcher() {
        }

        public static IAllOfMatcher<TEntity> AllOf(params int[] indices) {
            var matcher = new Matcher<TEntity>();
            matcher._allOfIndices = indices.Distinct().OrderBy(i => i).ToArray();
            int hash = 17;
            for (int i = 0; i < matcher._allOfIndices.Length; i++) {
                hash = hash * 31 + matcher._allOfIndices[i];
            }
            matcher._hash = hash;
            return matcher;
        }

        public static IAllOfMatcher<TEntity> AllOf(params IMatcher<TEntity>[] matchers) {
            var indices = new List<int>();
            string[] names = null;
            for (int i = 0; i < matchers.Length; i++) {
                // The indices of any matcher are merged here, unlike Entitas, which throws when a
                // given matcher has more than one index.
                indices.AddRange(matchers[i].indices);
                var m = matchers[i] as Matcher<TEntity>;
                if (m != null && m.componentNames != null) {
                    // The last matcher with names wins, unlike Entitas, which takes the first.
                    names = m.componentNames;
                }
            }
            var matcher = (Matcher<TEntity>)AllOf(indices.ToArray());
            matcher.componentNames = names;
            return matcher;
        }

        public bool Matches(TEntity entity) {
            return entity.HasComponents(_allOfIndices);
        }

        public override bool Equals(object obj) {
            var other = obj as Matcher<TEntity>;
            return other != null && other._hash == _hash && other._allOfIndices.SequenceEqual(_allOfIndices);
        }

        public override int GetHashCode() {
            return _hash;
        }

        public override string ToString() {
            var sb = new StringBuilder("AllOf(");
            for (int i = 0; i < _allOfIndices.Length; i++) {
                if (i > 0) {
                    sb.Append(", ");
                }
                int index = _allOfIndices[i];
                sb.Append(componentNames != null && index < componentNames.Length ? componentNames[index] : index.ToString());
            }
            return sb.Append(")").ToString();
        }
    }
}
