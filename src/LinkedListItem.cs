/*
 * An abstract list node that holds a data reference, a parent link and an integer status;
 * subclasses define traversal through GetNext and SetNext, and only code in the same assembly can
 * set Status or Parent.
 */
using System;

namespace CALBETO.Visual.Components.Util
{
    public abstract class LinkedListItem <T> where T: class
    {
        protected T _data;
        protected LinkedListItem<T> _parent;
        protected int _status;

        protected LinkedListItem ()
        {
        }

        abstract public LinkedListItem<T> GetNext (int status);

        abstract public void SetNext (LinkedListItem<T> item);

        public T Data {
            get { return _data; }
        }

        public int Status
        {
            get { return _status; }
            internal set { _status = value; }
        }

        public LinkedListItem<T> Parent {
            get { return _parent; }
            internal set { this._parent = value; }
        }

        /// <summary>
        /// Compares the data with Equals, not node identity; a null Data here throws.
        /// </summary>
        public bool EqualTo (LinkedListItem<T> item)
        {
            T data = Data;
            return data.Equals(item.Data);
        }
    }

}
