using System.Collections.Generic;
using System.IO;

/// <summary>
/// Provides a base <see cref="IStreamSerializable" /> holding a counted list of items.
/// </summary>
/// <seealso cref="IStreamSerializable" />
internal abstract class ListBlockBase<T> : IStreamSerializable
   where T : LicenseHeader, new()
{
   void IStreamSerializable.ReadFrom(Stream stream) => ReadItems(stream);

   void IStreamSerializable.WriteTo(Stream stream) => WriteItems(stream);

   bool IStreamSerializable.TryReadFrom(Stream stream) => TryReadItems(stream);

   private readonly List<T> items;
   private ushort itemCount;

   /// <summary>
   /// Initializes a new instance of the <see cref="ListBlockBase{T}"/> class.
   /// </summary>
   protected ListBlockBase()
      => this.items = new List<T>();

   /// <summary>
   /// Gets the item count.
   /// </summary>
   /// <returns>The item count.</returns>
   public ushort GetItemCount()
      => this.itemCount;

   /// <summary>
   /// Sets the item count.
   /// </summary>
   /// <param name="count">The count.</param>
   public void SetItemCount(ushort count)
      => this.itemCount = count;

   /// <summary>
   /// Gets the list of items.
   /// </summary>
   /// <returns>The list.</returns>
   public List<T> GetItems()
      => this.items;

   /// <summary>
   /// Gets a value indicating whether the list holds items.
   /// </summary>
   /// <returns><c>true</c> if the item count is not zero, <c>false</c> otherwise.</returns>
   public virtual bool HasItems()
      => this.GetItemCount() != 0;

   /// <inheritdoc />
   public virtual void ReadItems(Stream stream)
   {
      this.SetItemCount(StreamExtensions2.ReadUInt16(stream));
      this.ReadHeader(stream);

      List<T> list = this.GetItems();

      ushort count = this.GetItemCount();
      list.Clear();

      if (this.HasItems())
      {
         for (int i = 0; i < count; i++)
         {
            // Abort if no remaining bytes to read - better safe than sorry.
            if (stream.Position == stream.Length)
            {
               break;
            }

            T item = new();
            item.ReadHeader(stream);
            list.Add(item);
         }
      }
   }

   /// <inheritdoc />
   public virtual void WriteItems(Stream stream)
   {
      StreamExtensions2.WriteUInt16(stream, (ushort)this.GetItems().Count);
      this.WriteHeader(stream);

      List<T> list = this.GetItems();
      for (int i = 0; i < list.Count; i++)
      {
         list[i].WriteHeader(stream);
      }
   }

   /// <inheritdoc />
   public virtual bool TryReadItems(Stream stream)
   {
      if (!StreamExtensions2.TryReadUInt16(stream, out ushort count))
      {
         return false;
      }

      this.SetItemCount(count);

      if (!this.TryReadHeader(stream))
      {
         return false;
      }

      List<T> list = this.GetItems();

      list.Clear();

      if (this.HasItems())
      {
         for (int i = 0; i < count; i++)
         {
            // Abort if no remaining bytes to read - better safe than sorry.
            if (stream.Position == stream.Length)
            {
               break;
            }

            T item = new();
            if (!item.TryReadHeader(stream))
            {
               break;
            }

            list.Add(item);
         }
      }

      return true;
   }

   /// <summary>
   /// Reads the header.
   /// </summary>
   /// <param name="stream">The stream.</param>
   protected virtual void ReadHeader(Stream stream)
   {
   }

   /// <summary>
   /// Writes the header.
   /// </summary>
   /// <param name="stream">The stream.</param>
   protected virtual void WriteHeader(Stream stream)
   {
   }

   /// <summary>
   /// Tries to read the header.
   /// </summary>
   /// <param name="stream">The stream.</param>
   /// <returns><c>true</c> if successfully read, <c>false</c> otherwise.</returns>
   protected virtual bool TryReadHeader(Stream stream)
      => true;
}
