// Stand-in for the Spine runtime's ExposedList: a list whose backing array is open to readers (Items, Count).
namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items = new T[4];
        public int Count = 0;

        public void Add(T item)
        {
            if (Count == Items.Length)
            {
                System.Array.Resize(ref Items, Items.Length * 2);
            }
            Items[Count++] = item;
        }
    }
}
