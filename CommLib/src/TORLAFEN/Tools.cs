/*
 * Generic helpers for sequences, lists, strings, reflection dumps, order sides, price packets,
 * number ranges and chunked RSA, all as static methods on one class. Most sequence helpers are
 * lazy iterators, so their bodies, including any null checks, run only when the result is
 * enumerated, while ForEach, Sum, Contains, First and Extract run at once. GroupBy and GetRange
 * return ListSegment views that read the source List<T> on each access instead of copying it.
 * DumpFieldsNamed and DumpFieldsDyn call each other recursively, and a per-thread depth counter
 * limits how deep the dump goes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using TORLAFEN.Data;
using TORLAFEN.Protocol;
namespace TORLAFEN
{
    //集中一个静态类来负责工具函数的定义，不允许创建Tool类的实例，Tool类的每个方法均为静态方法。
    //工具类中定义的方法原则上不应该再依赖通讯和界面或逻辑相关的类，以使得工具类被充分广泛的使用。
    public static class Tools
    { 
        public const int DummyHashCode = 0;

        /// <summary>
        /// Lazy mapping: convert is called once per item, only as the result is enumerated, and a
        /// null src gives an empty sequence.
        /// </summary>
        public static IEnumerable<Out> Convert<In, Out>(IEnumerable<In> src, Func<In, Out> convert)
        { 
            if (src != null)
            {
                foreach (var item in src) yield return convert(item);
            }
        }
        /// <summary>
        /// Non-generic counterpart for plain IEnumerable sources, with each item passed to convert
        /// as object.
        /// </summary>
        public static IEnumerable<Out> Convert<Out>(System.Collections.IEnumerable src, Func<object, Out> convert)
        {
            if (src != null)
            {
                foreach (var item in src) yield return convert(item);
            }
        }
        /// <summary>
        /// Runs action on each item immediately; a null src does nothing.
        /// </summary>
        public static void ForEach<T>(IEnumerable<T> src, Action<T> action)
        {
            if (src != null)
            {
                foreach (var item in src)
                {
                    action(item);
                }
            }
        }
        public static IEnumerable<T> NotNull<T>(IEnumerable<T> src)
        {
            return src ?? Tools.Empty<T>();
        }

        /// <summary>
        /// Per-thread nesting level of DumpFieldsNamed, so dumps running on different threads do
        /// not affect each other's depth limit.
        /// </summary>
        [ThreadStatic]
        private static int StackDepth = 0;

        #region IEnumerable
        /// <summary>
        /// Compares with object.Equals, so a null item matches a null element.
        /// </summary>
        public static bool Contains<T>(IEnumerable<T> list, T item)
        {
            foreach (T local in list)
            {
                if (object.Equals(local, item))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool Contains<T>(IEnumerable<T> list, Predicate<T> predicate)
        { 
            foreach (T local in list)
            { 
                if (predicate(local))
                { 
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike the overload below, neither argument is checked for null.
        /// </summary>
        public static IEnumerable<T> Concat<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            foreach (var item in first)
            {
                yield return item;
            }
            foreach (var item in second)
            {
                yield return item;
            }
        }
        public static IEnumerable<T> Concat<T>(IEnumerable<T> first, T last)
        {
            if (first != null)
            {
                foreach (var item in first)
                {
                    yield return item;
                }
            }
            // A null last is left out, so Concat(null, null) yields nothing.
            if (last != null)
            {
                yield return last;
            }
        }
        public static IEnumerable<T> Concat<T>(params IEnumerable<T>[] lists)
        { 
            // The cast makes the call resolve to the IEnumerable<IEnumerable<T>> overload; passing
            // the array as it is would resolve back to this method.
            return Concat(lists as IEnumerable<IEnumerable<T>>);
        }
        public static IEnumerable<T> Concat<T>(IEnumerable<IEnumerable<T>> lists)
        {
            foreach (var list in lists)
            { 
                foreach (var item in list)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Sorts a copy and yields each element that differs from its successor, so duplicates come
        /// out once, in ascending order. T must be comparable by the default comparer. Example:
        /// [3,1,3,2] sorts to [1,2,3,3]; 1 and 2 are yielded in the loop, the second-to-last 3 is
        /// skipped, and the final 3 is yielded afterwards, giving 1,2,3.
        /// </summary>
        public static IEnumerable<T> Distinct<T>(IEnumerable<T> list)
        {
            List<T> sorted = new List<T>(list);
            sorted.Sort();
            for (int i = 0; i < sorted.Count - 1; i++)
            {
                if (!sorted[i].Equals(sorted[i + 1]))
                {
                    yield return sorted[i];
                }
            }
            if (sorted.Count > 0)
            {
                yield return sorted[sorted.Count - 1];
            }
        }

        /// <summary>
        /// Counts, for each key of the first list, how many lists contain it, and yields the keys
        /// found in all of them in sorted order. Example: {1,2,3}, {2,3}, {3,2,2} gives counts 1:1,
        /// 2:3, 3:3, so 2 and 3 are yielded.
        /// </summary>
        public static IEnumerable<T> Intersect<T>(params IEnumerable<T>[] lists)
        {
            SortedDictionary<T, int> result = new SortedDictionary<T, int>();
            foreach (var item in First(lists))
            {
                if (!result.ContainsKey(item))
                {
                    result.Add(item, 1);
                }
            }
            int value;
            foreach (var list in Tail(lists))
            {
                // Distinct makes each list add at most one to a key, even when the key appears
                // several times in that list.
                foreach (var item in Distinct(list))
                {
                    if (result.TryGetValue(item, out value)) result[item] = value + 1;
                }
            }
            foreach (var pair in result)
            {
                if (pair.Value == lists.Length)
                {
                    yield return pair.Key;
                }
            }
        }

        /// <summary>
        /// Groups only consecutive runs of equal keys, so keys a,a,b,a give three groups: (a, items
        /// 0-1), (b, item 2), (a, item 3). Each group is a ListSegment view over list.
        /// </summary>
        public static IEnumerable<Pair<K, IList<T>>> GroupBy<K, T>(List<T> list, Converter<T, K> getKey)
        {
            for (int i = 0; i < list.Count;)
            {
                K key = getKey(list[i]);
                // Finds the first index at or after i whose key differs; -1 means the run reaches
                // the end of the list.
                int to = list.FindIndex(i, delegate(T item) { return !getKey(item).Equals(key); });
                if (to < 0) to = list.Count;
                yield return new Pair<K, IList<T>>(key, GetRange(list, i, to));
                i = to;
            }
        }

        /// <summary>
        /// Splits srclist into batches of count items, with a shorter last batch; 7 items with
        /// count 3 give 3, 3 and 1. Each batch is a new list, so the caller may keep it. With count
        /// 0 each item forms its own batch.
        /// </summary>
        public static IEnumerable<IList<T>> GroupByCount<T>(IEnumerable<T> srclist, int count)
        {
            List<T> list = null;
            foreach (T item in srclist)
            {
                if (list == null) list = new List<T>(count);
                list.Add(item);
                if (list.Count >= count)
                {
                    yield return list;
                    list = null;
                }
            }
            if (list != null && list.Count > 0) yield return list;
        }

        public static IEnumerable<T> Head<T>(IEnumerable<T> srclist, int count)
        {
            foreach (T item in srclist)
            {
                // The check comes before the yield, so exactly count items are returned. The
                // source is still advanced once more, and count 0 reads the first item before
                // stopping.
                if (count <= 0)
                {
                    yield break;
                }
                yield return item;
                count--;
            }
        }

        /// <summary>
        /// Yields every element except the first.
        /// </summary>
        public static IEnumerable<T> Tail<T>(IEnumerable<T> srclist)
        {
            IEnumerator<T> en = srclist.GetEnumerator();
            en.MoveNext();
            while (en.MoveNext())
            {
                yield return en.Current;
            }
        }

        /// <summary>
        /// Inner join: every left item whose key exists on the right is paired with the single
        /// right item for that key. Left items without a match are dropped. Keys must be
        /// comparable, as SortedList requires.
        /// </summary>
        public static IEnumerable<ResultT> Join<LeftT, RightT, KeyT, ResultT>(IEnumerable<LeftT> left, Func<LeftT, KeyT> leftKey, IEnumerable<RightT> right, Func<RightT, KeyT> rightKey, Func<LeftT, RightT, ResultT> result)
        {
            SortedList<KeyT, RightT> sortedRight = new SortedList<KeyT, RightT>();
            foreach (RightT item in right)
            { 
                // Assignment by indexer means that when two right items share a key, the later one
                // wins.
                sortedRight[rightKey(item)] = item;
            }
            foreach (LeftT i in left)
            {
                var key = leftKey(i);
                RightT j;
                if (sortedRight.TryGetValue(key, out j))
                {
                    yield return result(i, j);
                }
            }
        }

        public static int Sum<ItemT>(IEnumerable<ItemT> items, Func<ItemT, int> value)
        {
            int sum = 0;
            foreach (var item in items)
            {
                sum += value(item);
            }
            return sum;
        }
        public static double Sum<ItemT>(IEnumerable<ItemT> items, Func<ItemT, double> value)
        {
            double sum = 0;
            foreach (var item in items)
            {
                sum += value(item);
            }
            return sum;
        }

        #endregion IEnumerable

        //添加该类型是为了使得List<T>可以返回小片段，原有的实现每次返回完整的子LIST，会影响性能
        public class ListSegment<T> : IList<T>
        {
            /// <summary>
            /// The list is shared, not copied, so later changes to it show through the segment.
            /// </summary>
            private List<T> m_List; // 原数据
            private int m_Offset;   // 开始索引
            private int m_Count;    // 元素个数

            /// <summary>
            /// Segment covering the whole list, using its count at construction time.
            /// </summary>
            public ListSegment(List<T> list)
                : this(list, 0, list.Count)
            {
                ;
            }

            public ListSegment(List<T> list, int offset, int count)
            {
                m_List = list;
                m_Offset = offset;
                m_Count = count;
            }

            public int Count
            {
                get { return m_Count; }
            }

            public int IndexOf(T item)
            {
                m_List.IndexOf(item, m_Offset, m_Count); throw new Exception("The method or operation is not implemented.");
            }

            public void Insert(int index, T item)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public void RemoveAt(int index)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public T this[int index]
            {
                // Maps the segment index to the source list index; with offset 2, index 0 reads
                // m_List[2].
                get
                {
                    //右边为原数据的index
                    return m_List[index + m_Offset];
                }
                set
                {
                    throw new Exception("The method or operation is not implemented.");
                }
            }

            public void Add(T item)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public void Clear()
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public bool Contains(T item)
            {
                return IndexOf(item) >= 0;
            }

            /// <summary>
            /// Copies the m_Count items that start at m_Offset, not the whole source list.
            /// </summary>
            public void CopyTo(T[] array, int arrayIndex)
            {
                m_List.CopyTo(m_Offset, array, arrayIndex, m_Count);
            }

            public bool IsReadOnly
            {
                get { return true; }
            }

            public bool Remove(T item)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            /// <summary>
            /// Reads the source list live on each step, over m_Offset up to m_Offset + m_Count - 1.
            /// </summary>
            public IEnumerator<T> GetEnumerator()
            {
                for (int i = m_Offset; i < m_Offset + m_Count; i++)
                {
                    yield return m_List[i];
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
        /// <summary>
        /// end is exclusive: begin 2 and end 5 give a view of items 2, 3 and 4, with count 3.
        /// </summary>
        public static IList<T> GetRange<T>(List<T> list, int begin, int end)
        {
            return new ListSegment<T>(list, begin, end - begin);
        }

        #region IEnumerable helpers
        public static IEnumerable<T> Empty<T>()
        {
            yield break;
        } 

        public static IEnumerable<T> Single<T>(T item)
        {
            yield return item;
        }
        /// <summary>
        /// Returns the params array itself as the sequence.
        /// </summary>
        public static IEnumerable<T> List<T>(params T[] items)
        {
            return items;
        }
        /// <summary>
        /// Flattens lazily: select is called for each outer item only when enumeration reaches it.
        /// </summary>
        public static IEnumerable<T2> SelectMany<T1, T2>(IEnumerable<T1> e, Func<T1, IEnumerable<T2>> select)
        { 
            foreach (T1 item1 in e)
            {
                foreach (T2 item2 in select(item1))
                {
                    yield return item2;
                }
            }
        }
        #endregion IEnumerable helpers
        #region System.Linq.
        /// <summary>
        /// Lazy filter; a null source yields nothing.
        /// </summary>
        public static IEnumerable<T> Filter<T>(IEnumerable<T> source, Predicate<T> predicate)
        {
            if (source != null)
            { 
                foreach (var item in source)
                {
                    if (predicate(item))
                    { 
                        yield return item;
                    }
                }
            }
        }
        /// <summary>
        /// Moves the matching items out of source into a new list and leaves the rest in place. A
        /// null source gives an empty list.
        /// </summary>
        public static List<T> Extract<T>(List<T> source, Predicate<T> predicate)
        { 
            if (source != null)
            {
                List<T> result = new List<T>(source.Count);
                // Walking backwards lets RemoveAt shift only indices that were already visited.
                // Example: [1,2,3,4] with an even test visits 4 and 2, which leaves source as
                // [1,3].
                for (int i = source.Count - 1; i >= 0; i--)
                {
                    T item = source[i];
                    if (predicate(item))
                    {
                        result.Add(item);
                        source.RemoveAt(i);
                    }
                }
                // Items were collected last-first, so reversing restores their original order:
                // [4,2] becomes [2,4].
                result.Reverse();
                return result;
            }
            else
            {
                return new List<T>();
            }
        }
        #endregion System.Linq.
        #region String and Lists
        /// <summary>
        /// Dumps by the runtime type of value rather than its static type.
        /// </summary>
        public static string DumpFieldsDyn(object value, string name)
        { 
            if (value == null) return name + "=NULL";
            return DumpFieldsDyn(value, value.GetType(), name);
        }
        public static string DumpFieldsDyn(object value, Type type, string name)
        {
            if (value == null) return name + "=NULL";
            // Closes DumpFieldsNamed over a type known only at run time, so the field cache for
            // that exact type is used.
            MethodInfo def = typeof(Tools).GetMethod("DumpFieldsNamed");
            MethodInfo method = def.MakeGenericMethod(type);
            return (string)method.Invoke(null, new object[] { value, name });
        }
        public static string DumpFields<T>(T value)
        {
            return DumpFieldsNamed<T>(value, typeof(T).Name);
        }
        /// <summary>
        /// Renders value types and strings as "name=value ", and other objects as an XML-like
        /// element whose simple fields become attributes. Fields that field.IsDefault reports as
        /// default are omitted, and class-typed fields become nested child elements. Example
        /// output: "&lt;Order Price=1.5 Qty=3 /&gt;".
        /// </summary>
        public static string DumpFieldsNamed<T>(T value, string name)
        {
            if (value == null) return name + "=NULL";
            if (typeof(T).IsValueType || typeof(T) == typeof(string))
            {
                return string.Format("{0}={1} ", name, value.ToString());
            }
            StringBuilder body = new StringBuilder();
            StringBuilder child = new StringBuilder();
            body.AppendFormat("<{0} ", name);
            // Past ten nested levels, no fields are listed and the object prints as an empty
            // element "<name />".
            if (StackDepth < 10)
            {
                StackDepth++;
                try
                {
                    foreach (Field<T> field in FieldCache<T>.Fields.Values)
                    {
                        object item = field.GetValue(value);
                        if (field.IsDefault(item)) continue;
                        string info;
                        if (field.FieldType.IsArray)
                        {
                            Array array = (Array)item;
                            // A one-element array shows its element inline; any other length shows
                            // only the element type and the count.
                            if (array.Length == 1)
                            {
                                info = string.Format("{0}[{1}]", field.FieldType.GetElementType(), DumpFieldsDyn(array.GetValue(0), field.FieldType.GetElementType(), "Item"));
                            }
                            else
                            {
                                info = string.Format("{0}[{1}]", field.FieldType.GetElementType(), array.Length);
                            }
                        }
                        else if (item is System.Collections.ICollection)
                        {
                            System.Collections.ICollection collection = (System.Collections.ICollection)item;
                            // Collections follow the same rule: one item is dumped inline, and for
                            // other sizes only the count is shown.
                            if (collection.Count == 1)
                            {
                                object col_item = Tools.First(collection);
                                if (col_item == null)
                                {
                                    info = string.Format("[Item=null]");
                                }
                                else
                                {
                                    info = string.Format("[{0}]", DumpFieldsDyn(col_item, col_item.GetType(), "Item"));
                                }
                            }
                            else
                            {
                                info = string.Format("[{0}]", collection.Count);
                            }
                        }
                        else
                        {
                            // Class-typed fields other than string are dumped as child elements
                            // after the attributes, not inline.
                            if (field.FieldType.IsClass && field.FieldType != typeof(string))
                            {
                                child.AppendFormat("{0}\n", DumpFieldsDyn(item, field.FieldType, field.Name));
                                continue;
                            }
                            info = string.Format("{0}", item);
                        }
                        if (!string.IsNullOrEmpty(info))
                        {
                            body.AppendFormat("{0}={1} ", field.Name, info);
                        }
                    }
                }
                finally
                {
                    StackDepth--;
                }
            }
            // With no child elements the tag closes itself; otherwise the children come between
            // the opening and closing tags.
            if (child.Length == 0)
                body.AppendFormat("/>");
            else
                body.AppendFormat(">\n{0}</{1}>", child.ToString(), name);
            return body.ToString();
        }
        public static string ListToString<T>(IEnumerable<T> col)
        { 
            return ListToString<T>(col, delegate(T item) { return item.ToString(); });
        }
        /// <summary>
        /// Value types are joined with commas and other types with newlines, followed by a total
        /// line; [1,2] gives "1,2,\ntotal: 2 items".
        /// </summary>
        public static string ListToString<T>(IEnumerable<T> col, Converter<T, string> str)
        {
            StringBuilder builder = new StringBuilder();
            int count = 0;
            string format = "{0}" + (typeof(T).IsValueType ? "," : "\n");
            foreach (T i in col)
            {
                builder.AppendFormat(format,str(i));
                count++;
            }
            builder.AppendFormat("\ntotal: {0} items", count);
            return builder.ToString();
        }
        /// <summary>
        /// Writes one "key:value" line per pair and then a "total: N items" line.
        /// </summary>
        public static string MapToString<TKey, TValue>(IEnumerable<KeyValuePair<TKey, TValue>> col)
        {
            StringBuilder builder = new StringBuilder();
            int count = 0;
            foreach (var i in col)
            {
                builder.AppendFormat("{0}:{1}\n", i.Key, i.Value);
                count++;
            }
            builder.AppendFormat("total: {0} items", count);
            return builder.ToString();
        }
        //1 string helper
        public static string StrLimit(string value, int maxlen)
        {
            // Null and empty strings both give empty; otherwise the string is cut to at most
            // maxlen characters.
            if (value == null || value == string.Empty) return string.Empty;
            return value.Substring(0, Math.Min(value.Length, maxlen));
        }
        /// <summary>
        /// Adds a space before an uppercase letter that follows a lowercase one, and at each change
        /// between digit and non-digit. Example: "OrderID2Go" becomes "Order ID 2 Go".
        /// </summary>
        public static string ExpandCamelCasing(string src)
        {
            StringBuilder result = new StringBuilder();
            bool lastLower = false;
            bool lastNum = false;
            bool first = true;
            foreach (char chr in src)
            {
                // first stops a space from being added before a leading digit.
                if ((lastLower && char.IsUpper(chr)) || (!first && (lastNum ^ (char.IsDigit(chr)))))
                {
                    result.Append(' ');
                }
                result.Append(chr);
                lastLower = char.IsLower(chr);
                lastNum = char.IsDigit(chr);
                first = false;
            };
            return result.ToString();
        }
        /// <summary>
        /// Uses the first character of each expanded word, so "OrderID2Go" gives "OI2G". A
        /// single-word name such as "Price" is returned unchanged.
        /// </summary>
        public static string MakeAbbrev(string name)
        { 
            string[] words = ExpandCamelCasing(name).Split(' ');
            if (words.Length == 1) return words[0];
            StringBuilder result = new StringBuilder();
            foreach (string word in words)
            { 
                // Skips the empty pieces that consecutive spaces leave after Split.
                if (word.Length > 0) result.Append(word[0]);
            }
            return result.ToString();
        }
        static char[] Space = new char[] { ' ' }; 
        public static string[] Split(string str)
        {
            // RemoveEmptyEntries makes runs of spaces count as one separator and drops leading and
            // trailing spaces.
            return str.Split(Space, StringSplitOptions.RemoveEmptyEntries);
        }

        public static string[] Split(string str, int count)
        {
            return str.Split(Space, count, StringSplitOptions.RemoveEmptyEntries);
        }

        public static bool StrEqual(string str, string str2)
        {
            // Returns false when either argument is null, even when both are.
            if (str == null || str2 == null) return false;
            // Case-insensitive comparison using the current culture.
            return string.Compare(str, str2, true) == 0;
        }
        #endregion String and Lists
        #region TypeCheck

        /// <summary>
        /// Returns null both for an empty sequence and for one whose first item is null.
        /// </summary>
        public static object First(System.Collections.IEnumerable src)
        {
            foreach (var item in src)
            {
                return item;
            }
            return null;
        }
        /// <summary>
        /// Returns default(T) when src is empty.
        /// </summary>
        public static T First<T>(IEnumerable<T> src)
        {
            foreach (var item in src)
            {
                return item;
            }
            return default(T);
        }

        //使得可以带第二个参数
        public static T First<T>(IEnumerable<T> src, Predicate<T> predicate)
        {
            // Returns the first item that matches, or default(T) if none does.
            foreach (var item in src)
            {
                if (predicate(item))
                {
                    return item;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Buy and BuyToCover count as buy sides, and BuyToCover and SellShort as short sides.
        /// </summary>
        public static bool IsBuySide(OrderSide Side)
        {
            return Side == OrderSide.Buy || Side == OrderSide.BuyToCover;
        }
        public static bool IsShortSide(OrderSide Side)
        {
            return Side == OrderSide.BuyToCover || Side == OrderSide.SellShort;
        }
        /// <summary>
        /// Buy and SellShort open positions; the close helper below covers BuyToCover and Sell.
        /// </summary>
        public static bool IsOpenSide(OrderSide Side)
        {
            return Side == OrderSide.Buy || Side == OrderSide.SellShort;
        }

        public static bool IsCloseSide(OrderSide Side)
        {
            return Side == OrderSide.BuyToCover || Side == OrderSide.Sell;
        }

        /// <summary>
        /// Builds a response with the request's subscription and contract IDs. Only the container
        /// that matches the subscription type is created, Ticks for Tick and Bars for any other
        /// type, and its Items is left null.
        /// </summary>
        public static PriceResponse GetFinalPacket(PriceRequest priceReq)
        {
            return new PriceResponse()
            {
                SubscriptionID = priceReq.SubscriptionID,
                ContractID = priceReq.ContractID,
                Bars = (priceReq.Type == SubscriptionType.Tick) ? null : new Bars() { Items = null },
                Ticks = (priceReq.Type != SubscriptionType.Tick) ? null : new Ticks() { Items = null }
            };
        }
        #endregion TypeCheck

        #region math

        /// <summary>
        /// The comparison is strict, so EqualDouble(1, 1.5, 0.5) is false.
        /// </summary>
        public static bool EqualDouble(double a, double b, double precision)
        {
            return Math.Abs(a - b) < precision;
        }

        /// <summary>
        /// 判断一个数是否在限定的范围之内（含边界）
        /// 可空类型默认值为null，表示忽略该边界的检测。
        /// </summary>
        public static bool Between(int value, int? minValue, int? maxValue)
        {
            // Both bounds are inclusive: Between(5, null, 5) is true and Between(6, null, 5) is
            // false.
            if (minValue.HasValue && value < minValue.Value) return false;
            if (maxValue.HasValue && value > maxValue.Value) return false;
            return true;
        }

        #endregion math

        #region RSA
        /// <summary>
        /// Encrypts source lazily in blocks that fit one PKCS#1 v1.5 RSA operation, yielding one
        /// ciphertext per block. An empty source yields nothing.
        /// </summary>
        public static IEnumerable<byte[]> RSAChunkEncrypt(System.Security.Cryptography.RSACryptoServiceProvider rsa, byte[] source)
        {
            // PKCS#1 v1.5 padding takes 11 bytes of each block. A 2048-bit key gives 256 - 11 =
            // 245 data bytes, so 600 bytes are split into 245, 245 and 110.
            int maxDataSize = rsa.KeySize / 8 - 11;
            using (var ms = new System.IO.MemoryStream(source))
            {
                int read = 0;
                byte[] buffer = new byte[maxDataSize];
                while ((read = ms.Read(buffer, 0, maxDataSize)) > 0)
                {
                    // The last read may be shorter than the buffer, so only the bytes actually
                    // read are copied and encrypted.
                    var sub_buff = new byte[read];
                    Array.Copy(buffer, sub_buff, read);
                    yield return rsa.Encrypt(sub_buff, false);
                }
            }
        }

        /// <summary>
        /// Decrypts the chunks in the order given and joins the plaintexts, so they must arrive in
        /// the order RSAChunkEncrypt produced them. No chunks give an empty array.
        /// </summary>
        public static byte[] RSAChunkDecrypt(System.Security.Cryptography.RSACryptoServiceProvider rsa, IEnumerable<byte[]> chunks)
        {
            byte[] decrypt;
            using (var result = new System.IO.MemoryStream())
            {
                foreach (var buffer in chunks)
                {
                    decrypt = rsa.Decrypt(buffer, false);
                    result.Write(decrypt, 0, decrypt.Length);
                }
                return result.ToArray();
            }
        }

        #endregion
    }
}
