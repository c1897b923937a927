/*
 * Keeps a tree of containers and objects threaded into singly linked chains, one chain per status.
 * Within a container, objects of a status run from NextItems[status] to LastNodes[status], and the
 * last links to the first child container, or to the container's EndNode when there is none; child
 * containers chain through their EndNode.Next, ending at the parent's EndNode. A dictionary finds
 * containers by data; plain objects are not mapped. Every edit relinks these pointers, and moves
 * and status switches are a removal followed by an add.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALBETO.Visual.Components.Util
{
    /// <summary>
    /// 具有多种状态的带环链表（线性结构中的一种）
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class StatusLinkedList<T> where T:class
    {
        /// <summary>
        /// Holds containers only; a second container with the same data is not stored, so lookup
        /// returns the first one registered.
        /// </summary>
        private Dictionary<T, LinkedListContainer<T>> _containerMap;
        
        /// <summary>
        /// Field to indicate number of statuses
        /// </summary>
        public int NrOfStates { get; private set; }
        
        public LinkedListContainer<T> RootContainer { get; private set; }

        public StatusLinkedList(T rootData, int nrOfStates)
        {
            // At least one status is required because every container keeps per-status slots; the
            // root is mapped at once, so a null rootData makes Dictionary.Add throw.
            if (nrOfStates <= 0)
            {
                throw new ArgumentOutOfRangeException("Paremeter: int nrOfStates out of range!");
            }

            NrOfStates = nrOfStates;
            RootContainer = new LinkedListContainer<T>(rootData, nrOfStates);
            _containerMap = new Dictionary<T, LinkedListContainer<T>>();
            _containerMap.Add(rootData, RootContainer);
        }

        /// <summary>
        /// Returns null rather than throwing for data with no registered container.
        /// </summary>
        public LinkedListContainer<T> FindContainer(T value)
        {
            LinkedListContainer<T> container = null;
            if (_containerMap.ContainsKey(value))
            {
                container = _containerMap[value];
            }
            return container;
        }

        private void AddToContainerMap(LinkedListContainer<T> container)
        {
            if (container.Data == null)
            {
                throw new NullReferenceException("Parameter: LinkedListContainer container data is null!");
            }
            // Repeated data is ignored, keeping the earlier mapping.
            if (!_containerMap.ContainsKey(container.Data))
            {
                _containerMap.Add(container.Data, container);
            }
        }

        private void RemoveFromContainerMap(T data)
        {
            _containerMap.Remove(data);
        }

        public bool IsExistContainer(T data)
        {
            return _containerMap.ContainsKey(data);
        }

        /// <summary>
        /// 创建Container
        /// </summary>
        /// <param name="parentcontainer">Container的父节点</param>
        /// <param name="data">Container的数据</param>
        /// <returns></returns>
        public LinkedListContainer<T> CreateContainer(LinkedListContainer<T> parentcontainer, T data)
        {
            // AddContainer places the new container first among the parent's child containers, not
            // last.
            LinkedListContainer<T> container = new LinkedListContainer<T>(data, this.NrOfStates);
            this.AddContainer(container, parentcontainer);
            return container;
        }

        /// <summary>
        /// 创建非Container对象
        /// </summary>
        /// <param name="parentContainer">此对象的父节点</param>
        /// <param name="data">此对象的数据</param>
        /// <returns></returns>
        public LinkedListObject<T> CreateNode(LinkedListContainer<T> parentContainer, T data)
        {
            LinkedListObject<T> node = new LinkedListObject<T>(data);
            this.AddNode(node, parentContainer);
            return node;
        }

        /// <summary>
        /// 创建非Container对象
        /// </summary>
        /// <param name="parentContainer">此对象的父节点</param>
        /// <param name="data">此对象的数据</param>
        /// <param name="status">此对象的状态</param>
        /// <returns></returns>
        public LinkedListObject<T> CreateNode(LinkedListContainer<T> parentContainer, T data, int status)
        {
            LinkedListObject<T> node = new LinkedListObject<T>(data, status);
            this.AddNode(node, parentContainer);
            return node;
        }

        private void AddContainer(LinkedListContainer<T> container, LinkedListContainer<T> parent)
        {
            container.Parent = parent;

            LinkedListItem<T> firstContainer = parent.GetFirstChildContainer();
            // The new container's EndNode links to the former first child container, or to the
            // parent's EndNode when there was none, putting it at the front of the container
            // chain.
            var nextNode = firstContainer == null ? parent.EndNode : firstContainer;

            container.EndNode.Next = nextNode;

           // RelocateNodes then repoints the last object of every status to the new container,
           // because those objects linked to the former first container or the EndNode.
           parent.SetNext(container);
            
            //修正之前parent的最后一个子对象的next指向
            this.RelocateNodes(parent.LastNodes, container);

            //将添加的container加入HashTable
            this.AddToContainerMap(container);
        }

        private void AddNode(LinkedListObject<T> leaf, LinkedListContainer<T> parent)
        {
            leaf.Parent = parent;
            // An empty status chain gets the leaf as its head, linked on to the first child
            // container or EndNode, the same target every last object links to.
            if (parent.LastNodes[leaf.Status] == null)
            {
                LinkedListItem<T> firstContainer = parent.GetFirstChildContainer();
                var nextNode = firstContainer == null ? parent.EndNode : firstContainer;

                leaf.Next = nextNode;
                parent.NextItems[leaf.Status] = leaf;
            }
            else
            {
                // The leaf takes over the old last object's successor before that object is
                // repointed; in the reverse order the leaf would point to itself.
                leaf.Next = parent.LastNodes[leaf.Status].Next;
                parent.LastNodes[leaf.Status].Next = leaf;

            }
            // Status is used directly as an index into the per-status slots, so it must lie in 0
            // to NrOfStates - 1.
            parent.LastNodes[leaf.Status] = leaf;
        }

        /// <summary>
        /// 插入一个已经创建的item到parent节点下
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="item"></param>
        public void AddItem(LinkedListItem<T> parent, LinkedListItem<T> item)
        {
            LinkedListContainer<T> parentContainer = parent as LinkedListContainer<T>;
            if (parentContainer == null)
            {
                // A null parent also lands here, because as yields null for it.
                throw new NullReferenceException("Parameter: LinkedListItem parent isn't LinkedListContainer!");
            }
            else if(item is LinkedListContainer<T>)
            {
                this.AddContainer(item as LinkedListContainer<T>, parentContainer);
            }
            else if(item is LinkedListObject<T>)
            {
                this.AddNode(item as LinkedListObject<T>, parentContainer);
            }
            else
            {
                // Reached for a null item as well as for any other LinkedListItem subtype.
                throw new NullReferenceException("Parameter: LinkedListItem item is null!");
            }
        }

        /// <summary>
        /// 从StatusLinkedList中移除一个item
        /// </summary>
        /// <param name="item"></param>
        public void RemoveItem(LinkedListItem<T> item)
        {
            if(item is LinkedListContainer<T>)
            {
                this.RemoveContainer(item as LinkedListContainer<T>);
            }
            else if(item is LinkedListObject<T>)
            {
                this.RemoveNode(item as LinkedListObject<T>);
            }
            else
            {
                throw new NullReferenceException("Paremeter: LinkedListItem item is null!");
            }
        }

        private void RemoveContainer(LinkedListContainer<T> container)
        {
            var parent = container.Parent as LinkedListContainer<T>;

            // A container without a parent container, or whose parent is no longer mapped, is left
            // linked and stays in the map.
            if (parent == null || !this.IsExistContainer(parent.Data))
            {
                return;
            }

            #region Remove Container

            //查找container下一节点
            LinkedListItem<T> nextItem = container.EndNode.Next;

            //查找parent下第一个子Container
            LinkedListContainer<T> firstChildContainer = parent.GetFirstChildContainer();  

            //判断container是否是parent的第一个Container
            if (container.EqualTo(firstChildContainer))
            {
                //如果container存在下一节点，并且下一节点不属于此container
                LinkedListItem<T> endtflag = nextItem.Data != parent.Data ? nextItem : null;
                //处理parent的nextItems中的节点
                for (int i = 0; i < NrOfStates; i++)
                {
                    // For a status with no objects the parent's NextItems slot becomes the next
                    // sibling container, or null when nextItem has the parent's Data; otherwise
                    // that status's last object is relinked to nextItem.
                    LinkedListObject<T> obj = parent.LastNodes[i];
                    if (obj == null)
                    {
                        parent.NextItems[i] = endtflag;
                    }
                    else
                    {
                        obj.Next = nextItem;
                    }
                }
            }
            else
            {
                // Walks the sibling containers through their EndNode links to find the one whose
                // EndNode points at the removed container.
                LinkedListObject<T> endNode = firstChildContainer.EndNode;

                while (endNode.Next != container && endNode.Next != parent.EndNode)
                {
                    var nextContainer = endNode.Next as LinkedListContainer<T>;
                    endNode = nextContainer.EndNode;
                }

                #region DEBUG
                // Reaching the parent's EndNode means the container is not among the siblings;
                // nothing is unlinked or unmapped then.
                if (endNode.Next.EqualTo(parent.EndNode))
                {
                    return;
                }
                #endregion

                // Only the predecessor is relinked; the removed container's EndNode, Parent and
                // children are unchanged, and containers below it stay in the map.
                endNode.Next = nextItem;
            }

            //从hashtable中移除container
            this.RemoveFromContainerMap(container.Data);
            #endregion
        }

        /// <summary>
        /// Remove Container By Container Model
        /// </summary>
        /// <param name="contaienrData"></param>
        private void RemoveContaienr(T contaienrData)
        {
            //find container first
            LinkedListContainer<T> container = this.FindContainer(contaienrData);
            this.RemoveContainer(container);
        }

        private void RemoveNode(LinkedListObject<T> leaf)
        {
            var parent = leaf.Parent as LinkedListContainer<T>;
            LinkedListItem<T> nextItem = leaf.Next;

            // Three cases by position in the leaf's status chain: only member, first member, or a
            // later member.
            if (this.IsFirstNode(leaf) && this.IsLastNode(leaf))
            {
                //修改 parent的未赋值节点
                parent.LastNodes[leaf.Status] = null;

                // leaf.Next is the first child container or the parent's EndNode, and EndNode is a
                // LinkedListObject, so the slot is cleared to null when no child container
                // follows.
                if (nextItem is LinkedListObject<T>)  //当leaf的下一节点也是LinkedListObject<T>对象时，为parent[status]赋null
                {
                    parent.NextItems[leaf.Status] = null;
                }
                else
                {
                    parent.NextItems[leaf.Status] = nextItem;
                }
                return;
            }
            else if (this.IsFirstNode(leaf))
            {
                // LastNodes keeps its value, since a first node that is not also last has a
                // successor of its status.
                parent.NextItems[leaf.Status] = leaf.Next;
                return;
            }

            //查找node的上一节点
            var previousItem = this.GetPreviousItem(leaf) as LinkedListObject<T>;

            // The first-node cases returned above, so previousItem is an earlier object of the
            // same chain; the leaf's own Next and Parent are left set, which MoveNode and
            // SwitchNodeStatus rely on.
            previousItem.Next = leaf.Next;

            //判断node是否是父节点中属于自己status的最后一个节点
            if (this.IsLastNode(leaf))
            {
                parent.LastNodes[leaf.Status] = previousItem;
            }
        }

        /// <summary>
        /// 在StatusLinkedList中移动一个item到指定parent节点下
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="item"></param>
        public void MoveItem(LinkedListItem<T> parent, LinkedListItem<T> item)
        {
            // Same parent and item checks as AddItem; the item is unlinked from its current place
            // and then added under parentContainer.
            var parentContainer = parent as LinkedListContainer<T>;
            if (parentContainer == null)
            {
                throw new NullReferenceException("Parameter: LinkedListItem parent isn't LinkedListContainer!");
            }
            else if (item is LinkedListContainer<T>)
            {
                this.MoveContainer(parentContainer, item as LinkedListContainer<T>);
            }
            else if (item is LinkedListObject<T>)
            {
                this.MoveNode(parent as LinkedListContainer<T>, item as LinkedListObject<T>);
            }
            else
            {
                throw new NullReferenceException("Paremeter: LinkedListItem item is null!");
            }
        }

        /// <summary>
        /// 在StatusLinkedList中移动Container节点到一个父Container下
        /// </summary>
        /// <param name="parent">父节点</param>
        /// <param name="container">移动节点</param>
        private void MoveContainer(LinkedListContainer<T> parent, LinkedListContainer<T> container)
        {
            // RemoveContainer leaves the container's own chains intact, so its children move with
            // it; AddContainer then sets the new Parent and maps it again.
            this.RemoveContainer(container);
            this.AddContainer(container, parent);
        }

        /// <summary>
        /// 在StatusLinkedList中移动Container节点到一个父容器中
        /// </summary>
        /// <param name="parentData">父节点的Data</param>
        /// <param name="containerData">被移动节点的Data</param>
        private void MoveContainer(T parentData, T containerData)
        {
            //查找container
            LinkedListContainer<T> parent = this.FindContainer(parentData);
            //查找container
            LinkedListContainer<T> container = this.FindContainer(containerData);
            //将container移动到parent下
            this.MoveContainer(parent, container);
        }

        /// <summary>
        /// 在StatusLinkedList中移动Node到Container中
        /// </summary>
        /// <param name="parent">父容器</param>
        /// <param name="leaf">移动元素</param>
        private void MoveNode(LinkedListContainer<T> parent, LinkedListObject<T> leaf)
        {
            // The leaf is appended at the end of its status chain under the new parent.
            this.RemoveNode(leaf);
            this.AddNode(leaf, parent);
        }

        /// <summary>
        /// 在StatusLinkedList中移动Node到Container中
        /// </summary>
        /// <param name="parentData">移动节点的父容器的Data</param>
        /// <param name="leaf">移动节点</param>
        private void MoveNode(T parentData, LinkedListObject<T> leaf)
        {
            LinkedListContainer<T> parent = this.FindContainer(parentData);
            this.MoveNode(parent, leaf);
        }

        /// <summary>
        /// Switch the status of a chosen node
        /// </summary>
        /// <param name="item">the switching item</param>
        /// <param name="newStatus">the status the item switch to</param>
        public void SwitchStatus(LinkedListItem<T> item, int newStatus)
        {
            // Valid statuses are 0 through NrOfStates - 1.
            if (newStatus >= NrOfStates)
            {
                throw new ArgumentOutOfRangeException("Parameter: int newStatus out of range!");
            }
            else if (item is LinkedListContainer<T>)
            {
                this.SwitchContainerStatus(item as LinkedListContainer<T>, newStatus);
            }
            else if (item is LinkedListObject<T>)
            {
                this.SwitchNodeStatus(item as LinkedListObject<T>, newStatus);
            }
            else
            {
                throw new NullReferenceException("Paremeter: LinkedListItem item is null!");
            }
        }

        private void SwitchContainerStatus(LinkedListContainer<T> container, int status)
        {
            for (int primaryStatus = 0; primaryStatus < this.NrOfStates; primaryStatus++)
            {
                // Objects already in the target status are not touched; every other status is
                // drained into it.
                if (primaryStatus != status)
                {
                    //查找下属Item
                    IEnumerable<LinkedListItem<T>> objs = container.GetInnerItems(primaryStatus);
                    // A snapshot is taken first because SwitchNodeStatus relinks the chains while
                    // the loop runs.
                    LinkedListItem<T>[] objArry = objs.ToArray<LinkedListItem<T>>();

                    foreach (LinkedListItem<T> obj in objArry)
                    {
                        // Containers and objects whose data maps to a container are skipped, so
                        // only plain objects change status.
                        if (!(obj is LinkedListContainer<T>)
                            && !this.IsExistContainer(obj.Data))
                        {
                            LinkedListObject<T> node = obj as LinkedListObject<T>;
                            this.SwitchNodeStatus(node, status);
                        }
                    }
                }
            }
        }

        private void SwitchContainerStatus(T containerData, int status)
        {
            LinkedListContainer<T> container = this.FindContainer(containerData);
            this.SwitchContainerStatus(container, status);
        }

        private void SwitchNodeStatus(LinkedListObject<T> leaf, int status)
        {
            // Removal must happen under the old status because RemoveNode finds the chain through
            // leaf.Status; the leaf then goes to the end of the new status chain of the same
            // parent, which RemoveNode leaves set.
            this.RemoveNode(leaf);
            leaf.Status = status;

            this.AddNode(leaf, leaf.Parent as LinkedListContainer<T>);
        }

        /// <summary>
        /// 通过Root Container获取所有Item
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LinkedListItem<T>> GetItems()
        {
            return this.RootContainer.GetInnerItems();
        }

        /// <summary>
        /// 通过Root Container获取所有指定状态的Item
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public IEnumerable<LinkedListItem<T>> GetItems(int status)
        {
            return this.RootContainer.GetInnerItems(status);
        }

        /// <summary>
        /// 获取指定父节点下的所有Item
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LinkedListItem<T>> GetItems(LinkedListItem<T> parent)
        {
            if (parent is LinkedListContainer<T>)
            {
                LinkedListContainer<T> container = parent as LinkedListContainer<T>;
                return container.GetInnerItems();
            }

            // Returns null, not an empty sequence, when parent is not a container.
            return null;
        }

        /// <summary>
        /// 获取指定父节点下的所有指定状态的Item
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public IEnumerable<LinkedListItem<T>> GetItems(LinkedListItem<T> parent, int status)
        {
            if (parent is LinkedListContainer<T>)
            {
                LinkedListContainer<T> container = parent as LinkedListContainer<T>;
                return container.GetInnerItems(status);
            }

            return null;
        }

        private IEnumerable<LinkedListItem<T>> GetItems(T parentData)
        {
            LinkedListContainer<T> container = this.FindContainer(parentData);
            return this.GetItems(container);
        }

        private IEnumerable<LinkedListItem<T>> GetItems(T parentData, int status)
        {
            LinkedListContainer<T> container = this.FindContainer(parentData);
            return this.GetItems(container, status);
        }

        /// <summary>
        /// 查找某一节点的上一节点
        /// </summary>
        /// <param name="node">查找节点</param>
        /// <returns>返回上一节点</returns>
        private LinkedListItem<T> GetPreviousItem(LinkedListObject<T> node)
        {
            //查找node的上一节点
            LinkedListItem<T> parent = node.Parent;
            LinkedListItem<T> previousItem = parent;
            // Starts at the parent and follows GetNext for the node's status until the following
            // item is the node.
            while (previousItem != null && !previousItem.GetNext(node.Status).EqualTo(node))
            {
                previousItem = previousItem.GetNext(node.Status);
            }

            // If the loop never left the parent, the node heads its chain and has no previous
            // object, so null is returned.
            if (!previousItem.EqualTo(parent))
            {
                return previousItem;
            }

            return null;
        }

        /// <summary>
        /// 判断在相应状态下是否是某一父节点下的第一个节点
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool IsFirstNode(LinkedListObject<T> node)
        {
            LinkedListContainer<T> parent = node.Parent as LinkedListContainer<T>;
            int status = node.Status;

            // Compares against the head slot for the node's own status.
            return parent.NextItems[status].EqualTo(node);
        }

        /// <summary>
        /// 判断在相应状态下是否是某一父节点下的最后一个节点
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool IsLastNode(LinkedListObject<T> node)
        {
            LinkedListContainer<T> parent = node.Parent as LinkedListContainer<T>;
            int status = node.Status;

            // Compares against the tail slot for the node's own status.
            return parent.LastNodes[status].EqualTo(node);
        }

        /// <summary>
        /// 修正节点集的next为item
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="item"></param>
        private void RelocateNodes(LinkedListObject<T>[] nodes, LinkedListItem<T> item)
        {
            foreach (LinkedListObject<T> node in nodes)
            {
                // A null slot means that status has no objects, so there is nothing to repoint.
                if (node != null)
                {
                    node.Next = item; 
                }
            }
        }  
    }
}
