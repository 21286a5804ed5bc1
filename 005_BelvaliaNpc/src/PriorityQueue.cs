/*
 * A binary max-heap stored in a List: Push appends and sifts up, Pop moves the last element to the
 * root and sifts it down, and Top reads the root, which is the element CompareTo ranks highest.
 */
using System;
using System.Collections.Generic;

namespace Belvalia.Npc
{
    class PriorityQueue<T> where T : IComparable<T>
    {
        List<T> buffer;

        public PriorityQueue()
        {
            buffer = new List<T>();
        }

        public PriorityQueue(int capacity)
        {
            buffer = new List<T>(capacity);
        }

        /// <summary>
        /// The parent of index p is (p - 1) / 2. The loop always climbs all the way to the root,
        /// swapping wherever the child ranks above its parent.
        /// </summary>
        static void PushHeap(List<T> array, T elem)
        {
            int pos = array.Count;
            array.Add(elem);

            int parent;

            while(pos != 0)
            {
                parent = (pos - 1) / 2;
                if(array[pos].CompareTo(array[parent]) > 0)
                {
                    T temp = array[pos];
                    array[pos] = array[parent];
                    array[parent] = temp;
                }

                pos = parent;
            }
        }

        /// <summary>
        /// The list must not be empty, since position 0 is indexed. With one element, the root
        /// overwrites itself and is then removed.
        /// </summary>
        static void PopHeap(List<T> array)
        {
            int lastPosition = array.Count - 1;
            array[0] = array[lastPosition];
            array.RemoveAt(lastPosition);

            int pos = 0;
            int child;

            // After the removal lastPosition equals Count, so child is a valid index. A right
            // sibling exists only when child is not lastPosition - 1, and the higher-ranked of the
            // two children is chosen.
            while((child = 2 * pos + 1) < lastPosition)
            {
                if(child != lastPosition - 1)
                {
                    if(array[child].CompareTo(array[child + 1]) < 0)
                    {
                        child++;
                    }
                }

                if (array[pos].CompareTo(array[child]) < 0)
                {
                    T temp = array[child];
                    array[child] = array[pos];
                    array[pos] = temp;
                }

                pos = child;
            }
        }

        public void Push(T elem)
        {
            PushHeap(buffer, elem);
        }

        public void Pop()
        {
            PopHeap(buffer);
        }

        public T Top
        {
            get
            {
                return buffer[0];
            }
        }

        public int Count
        {
            get
            {
                return buffer.Count;
            }
        }
    }
}
