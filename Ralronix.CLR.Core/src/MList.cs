/*
 * Extends List<T> so that adds, inserts, removals and clears notify subscribers through three
 * callbacks, each fired after the underlying list has changed. The members hide the base ones with
 * new rather than overriding them, so calls made through a List<T> or interface reference change
 * the list without any notification.
 */
namespace Ralronix.CLR.Core {
    using Ralronix.CLR.MathLibCS;
    using System;
    using System.Collections.Generic;

    public class MList<T> : List<T> {
        private ListItemIndexCallback itemAdded;
        private ListItemCallback itemRemoved;
        private ListClearedCallback listCleared;
        public event ListItemIndexCallback OnItemAdded {
            // Synchronized locks on the list instance, so subscribe and unsubscribe calls are
            // serialized, while the mutating methods read the field without that lock.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                itemAdded += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                itemAdded -= value;
            }
        }
        public event ListItemCallback OnItemRemoved {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                itemRemoved += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                itemRemoved -= value;
            }
        }
        public event ListClearedCallback OnListCleared {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                listCleared += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                listCleared -= value;
            }
        }

        public new void Add(T item) {
            base.Add(item);
            if (this.itemAdded != null) {
                // Add appends, so the new item sits at Count - 1: a list of 3 becomes 4 and the
                // callback gets index 3.
                this.itemAdded(item, this.Count - 1);
            }
        }

        public new void AddRange(IEnumerable<T> collection) {
            // Captured before the base call so the first appended item's index is known: with
            // Count 5, adding two items reports indexes 5 and 6.
            int indexCount = this.Count;
            base.AddRange(collection);
            if (this.itemAdded != null) {
                foreach (T added in collection) {
                    this.itemAdded(added, indexCount++);
                }
            }
        }

        public new void Clear() {
            base.Clear();
            if (this.listCleared != null) {
                // Subscribers get no per-item removal notice for the cleared entries.
                this.listCleared();
            }
        }

        public new void Insert(int index, T item) {
            base.Insert(index, item);
            if (this.itemAdded != null) {
                this.itemAdded(item, index);
            }
        }

        public new void InsertRange(int index, IEnumerable<T> collection) {
            base.InsertRange(index, collection);
            if (this.itemAdded != null) {
                foreach (T added in collection) {
                    // The index parameter is advanced per item: inserting three items at 2 reports
                    // 2, 3 and 4.
                    this.itemAdded(added, index++);
                }
            }
        }

        public new bool Remove(T item) {
            bool flag = base.Remove(item);
            // Only the first equal item is removed, and the callback fires only if one was found.
            if (flag && (this.itemRemoved != null)) {
                this.itemRemoved(item);
            }
            return flag;
        }

        public new int RemoveAll(Predicate<T> match) {
            // Matches are gathered before base.RemoveAll because they are gone afterwards; with a
            // subscriber, match is therefore called twice per element.
            List<T> list = null;
            if (this.itemRemoved != null) {
                list = new List<T>();
                foreach (T candidate in this) {
                    if (match(candidate)) {
                        list.Add(candidate);
                    }
                }
            }
            int num = base.RemoveAll(match);
            if (this.itemRemoved != null) {
                foreach (T removed in list) {
                    this.itemRemoved(removed);
                }
            }
            return num;
        }

        public new void RemoveAt(int index) {
            // Read first because base.RemoveAt shifts later items down.
            T item = base[index];
            base.RemoveAt(index);
            if (this.itemRemoved != null) {
                this.itemRemoved(item);
            }
        }

        public new void RemoveRange(int index, int count) {
            List<T> list = null;
            if (this.itemRemoved != null) {
                list = new List<T>();
                // Copies the count items starting at index: index 2, count 3 copies positions 2, 3
                // and 4.
                for (int i = 0; i < count; i++) {
                    list.Add(base[i + index]);
                }
            }
            base.RemoveRange(index, count);
            if (this.itemRemoved != null) {
                foreach (T removed in list) {
                    this.itemRemoved(removed);
                }
            }
        }

        /// <summary>
        /// Nested in the generic class so each callback shares the list's T.
        /// </summary>
        public delegate void ListClearedCallback();

        public delegate void ListItemCallback(T item);

        public delegate void ListItemIndexCallback(T item, int nIndex);
    }
}
