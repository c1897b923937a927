/*
 * Holds, for each of NrOfStates status slots, a chain of linked items, plus an EndNode carrying
 * the container's own data that marks where the container closes. NextItems[s] is the first item
 * for status s and LastNodes[s] the last node of that run. SetNext fills the slots,
 * GetFirstChildContainer picks the nested container to descend into, and the enumerators walk the
 * chains lazily, for one status or for all of them.
 */
using System.Collections.Generic;
using System.Linq;

namespace CALBETO.Visual.Components.Util
{
    public class LinkedListContainer<T> : LinkedListItem<T> where T : class
    {
        #region Properties

        public LinkedListItem<T>[] NextItems { get; internal set; }

        public LinkedListObject<T>[] LastNodes { get; internal set; }

        public LinkedListObject<T> EndNode { get; private set; }

        public int NrOfStates { get; private set; }

        /// <summary>
        /// True when every LastNodes entry is null, that is, when the count of nulls equals
        /// NrOfStates.
        /// </summary>
        public bool IsEmptyNodes
        {
            get
            {
                var nodes = from node in LastNodes
                            where node == null
                            select node;
                return nodes.Count() == NrOfStates;
            }
        }

        #endregion

        #region Constructor

        public LinkedListContainer(T data, int nrOfStates)
        {
            _data = data;
            NextItems = new LinkedListItem<T>[nrOfStates];
            LastNodes = new LinkedListObject<T>[nrOfStates];
            NrOfStates = nrOfStates;
            EndNode = new LinkedListObject<T>(data);
        }

        #endregion

        #region Methods

        public override LinkedListItem<T> GetNext(int status)
        {
            return NextItems[status];
        }

        /// <summary>
        /// A container goes into every slot that is empty or already holds a container, and slots
        /// holding nodes are left alone. A node goes only into the slot of its own Status,
        /// replacing what was there.
        /// </summary>
        public override void SetNext(LinkedListItem<T> item)
        {
            if (item is LinkedListContainer<T>)
            {
                LinkedListContainer<T> container = item as LinkedListContainer<T>;
                for (int i = 0; i < NrOfStates; i++)
                {
                    LinkedListItem<T> tmp = NextItems[i];
                    if (tmp == null || tmp is LinkedListContainer<T>)
                    {
                        NextItems[i] = container;
                    }
                }
            }
            else
            {
                LinkedListObject<T> node = item as LinkedListObject<T>;
                NextItems[node.Status] = node;
            }
        }

        /// <summary>
        /// Looks only at status 0: at what follows that run's last node if there is one, otherwise
        /// at the first item. Returns null when neither is a container.
        /// </summary>
        public LinkedListContainer<T> GetFirstChildContainer()
        {
            if (LastNodes[0] != null)
            {
                if (LastNodes[0].Next is LinkedListContainer<T>)
                {
                    return LastNodes[0].Next as LinkedListContainer<T>;
                }
            }
            else
            {
                if (NextItems[0] is LinkedListContainer<T>)
                {
                    return NextItems[0] as LinkedListContainer<T>;
                }
            }
            return null;
        }

        /// <summary>
        /// Yields this container and then follows one status chain. A nested container with no item
        /// for that status is stepped over by jumping to its EndNode. The walk stops at the first
        /// item whose Data is the same reference as EndNode.Data and yields that item too.
        /// </summary>
        public IEnumerable<LinkedListItem<T>> GetInnerItems(int status)
        {
            yield return this;
            LinkedListItem<T> next = null;
            next = GetNext(status);
            while (next != null && next.Data != EndNode.Data)
            {
                yield return next;
                if (next.GetNext(status) == null && next is LinkedListContainer<T>)
                {
                    LinkedListContainer<T> container = next as LinkedListContainer<T>;
                    next = container.EndNode;
                }
                else
                {
                    next = next.GetNext(status);
                }
            }
            if (next != null)
            {
                yield return next;
            }
        }

        /// <summary>
        /// For each slot with a last node, yields the run from NextItems[i] to LastNodes[i]. It
        /// then descends into the first child container, or goes to EndNode when there is none.
        /// </summary>
        public IEnumerable<LinkedListItem<T>> GetInnerItems()
        {
            LinkedListItem<T> item = this;
            do
            {
                yield return item;
                if (item is LinkedListContainer<T>)
                {
                    LinkedListContainer<T> container = item as LinkedListContainer<T>;
                    // The bound is this container's NrOfStates, so nested containers need at least
                    // as many slots.
                    for (int i = 0; i < NrOfStates; i++)
                    {
                        // A set LastNodes[i] requires NextItems[i] to be a node whose Next chain
                        // reaches it.
                        if (container.LastNodes[i] != null)
                        {
                            var nextObject = container.NextItems[i] as LinkedListObject<T>;
                            while (!nextObject.EqualTo(container.LastNodes[i]))
                            {
                                yield return nextObject;
                                nextObject = nextObject.Next as LinkedListObject<T>;
                            }
                            yield return container.LastNodes[i];
                        }
                    }
                    item = container.GetFirstChildContainer();
                    if (item == null)
                    {
                        item = container.EndNode;
                        continue;
                    }
                    continue;
                }
                if (item is LinkedListObject<T>)
                {
                    LinkedListObject<T> node = item as LinkedListObject<T>;
                    item = node.Next;
                }
                else
                {
                    break;
                }
            }
            while (!item.EqualTo(this) || !(item is LinkedListObject<T>));
            yield return item;
        }

        /// <summary>
        /// Walks from the first node to LastNodes[status] by comparing Data references. Nothing is
        /// yielded when the first item is missing or is a container.
        /// </summary>
        public IEnumerable<LinkedListObject<T>> GetInnerNodes(int status)
        {
            LinkedListItem<T> item = NextItems[status];
            if (item != null && item is LinkedListObject<T>)
            {
                LinkedListObject<T> node = item as LinkedListObject<T>;
                while (node.Data != LastNodes[status].Data)
                {
                    yield return node;
                    node = node.Next as LinkedListObject<T>;
                }
                yield return LastNodes[status];
            }
        }

        #endregion
    }
}
