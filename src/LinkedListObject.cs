/*
 * Singly linked list node holding a class-typed payload and an integer status, which is 0 unless
 * given. GetNext ignores its status argument and returns the stored link.
 */
namespace CALBETO.Visual.Components.Util
{
	public class LinkedListObject<T> : LinkedListItem <T> where T:class
	{
        public LinkedListObject(T data)
        {
            _data = data;
            _status = 0;
        }
        public LinkedListObject(T data, int status)
        {
            _data = data;
            _status = status;
        }

        public LinkedListItem<T> Next
        {
            get;
            internal set;
        }
		
		public override LinkedListItem<T> GetNext(int status)
		{
			return Next;
		}
		
		public override void SetNext(LinkedListItem<T> item) 
		{
			Next = item;
		}
	}
}
