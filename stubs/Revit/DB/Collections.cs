// Stand-in for Revit 2013's API (Autodesk.Revit.DB): the collection classes (ElementSet and its iterator, the fixed
// arrays and sets of faces, edges, materials and parameters).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Base of the stand-in's fixed collections (FaceArray, EdgeArray, MaterialSet, ParameterSet...).</summary>
    public abstract class ItemArray<T> : IEnumerable<T>
    {
        private readonly List<T> mItems;

        internal ItemArray(IEnumerable<T> items)
        {
            mItems = items.ToList();
        }

        public int Size => mItems.Count;

        public IEnumerator<T> ForwardIterator() => mItems.GetEnumerator();

        public IEnumerator<T> ReverseIterator() => Enumerable.Reverse(mItems).GetEnumerator();

        public IEnumerator<T> GetEnumerator() => mItems.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The materials of an element.</summary>
    public class MaterialSet : ItemArray<Material>
    {
        internal MaterialSet(IEnumerable<Material> items) : base(items)
        {
        }
    }

    /// <summary>A set of elements (e.g. the selection); safe to read from one thread while another changes it.</summary>
    public class ElementSet : IEnumerable<Element>
    {
        private readonly List<Element> mElements = new List<Element>();

        public int Size
        {
            get { lock (mElements) { return mElements.Count; } }
        }

        /// <summary>Adds the element unless it is there already; true when added.</summary>
        public bool Insert(Element element)
        {
            lock (mElements)
            {
                if (Contains(element))
                {
                    return false;
                }
                mElements.Add(element);
                return true;
            }
        }

        public void Clear()
        {
            lock (mElements)
            {
                mElements.Clear();
            }
        }

        public bool Contains(Element element)
        {
            lock (mElements)
            {
                return mElements.Any(e => e.Id.Equals(element.Id));
            }
        }

        /// <summary>Iterates a snapshot of the set.</summary>
        public ElementSetIterator ForwardIterator() => new ElementSetIterator(Snapshot());

        public IEnumerator<Element> GetEnumerator() => Snapshot().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private List<Element> Snapshot()
        {
            lock (mElements)
            {
                return new List<Element>(mElements);
            }
        }
    }

    /// <summary>Walks the elements of an ElementSet.</summary>
    public class ElementSetIterator : IEnumerator
    {
        private readonly List<Element> mElements;
        private int mIndex = -1;

        internal ElementSetIterator(List<Element> elements)
        {
            mElements = elements;
        }

        public object Current => mElements[mIndex];

        public bool MoveNext() => ++mIndex < mElements.Count;

        public void Reset()
        {
            mIndex = -1;
        }
    }
}
