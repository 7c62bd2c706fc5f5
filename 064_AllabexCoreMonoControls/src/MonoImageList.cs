using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Specialized;
using System.Globalization;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// A list of images, each with an optional key, drawn at ImageSize.
	/// </summary>
	public class MonoImageList : Component
	{
		private readonly ImageCollection images;
		private Size imageSize = new Size(16, 16);

		public MonoImageList()
		{
			this.images = new ImageCollection(this);
			this.ColorDepth = MonoColorDepth.Depth32Bit;
			this.TransparentColor = Color.Transparent;
		}

		public MonoImageList(IContainer container) : this()
		{
			if (container != null)
				container.Add(this);
		}

		public ImageCollection Images
		{
			get { return this.images; }
		}

		public Size ImageSize
		{
			get { return this.imageSize; }
			set { this.imageSize = value; }
		}

		public Color TransparentColor { get; set; }

		public MonoColorDepth ColorDepth { get; set; }

		public object Tag { get; set; }

		/// <summary>
		/// The images of a MonoImageList.
		/// </summary>
		public sealed class ImageCollection : IList
		{
			private readonly MonoImageList owner;
			private readonly List<Image> images = new List<Image>();
			private readonly List<string> keys = new List<string>();

			internal ImageCollection(MonoImageList owner)
			{
				this.owner = owner;
			}

			public int Count
			{
				get { return this.images.Count; }
			}

			public bool Empty
			{
				get { return this.images.Count == 0; }
			}

			public bool IsReadOnly
			{
				get { return false; }
			}

			bool IList.IsFixedSize
			{
				get { return false; }
			}

			bool ICollection.IsSynchronized
			{
				get { return false; }
			}

			object ICollection.SyncRoot
			{
				get { return this; }
			}

			/// <summary>
			/// The keys of the images, in order (an image added without a key has an empty one).
			/// </summary>
			public StringCollection Keys
			{
				get
				{
					StringCollection result = new StringCollection();
					foreach (string key in this.keys)
						result.Add(key ?? string.Empty);

					return result;
				}
			}

			public Image this[int index]
			{
				get { return this.images[index]; }
				set { this.images[index] = value; }
			}

			/// <summary>
			/// The image with the key (compared without case), or null.
			/// </summary>
			public Image this[string key]
			{
				get
				{
					int index = this.IndexOfKey(key);
					return index < 0 ? null : this.images[index];
				}
			}

			object IList.this[int index]
			{
				get { return this[index]; }
				set { this[index] = (Image)value; }
			}

			public int Add(Image value)
			{
				return this.Add(null, value);
			}

			public int Add(string key, Image image)
			{
				if (image == null)
					throw new ArgumentNullException("image");

				this.images.Add(image);
				this.keys.Add(key);
				return this.images.Count - 1;
			}

			public int Add(string key, Icon icon)
			{
				return this.Add(key, icon.ToBitmap());
			}

			public void Add(Icon value)
			{
				this.Add(null, value.ToBitmap());
			}

			public void AddRange(Image[] images)
			{
				foreach (Image image in images)
					this.Add(image);
			}

			int IList.Add(object value)
			{
				return this.Add((Image)value);
			}

			public void Clear()
			{
				this.images.Clear();
				this.keys.Clear();
			}

			public bool Contains(Image image)
			{
				return this.images.Contains(image);
			}

			bool IList.Contains(object value)
			{
				return this.images.Contains(value as Image);
			}

			public bool ContainsKey(string key)
			{
				return this.IndexOfKey(key) >= 0;
			}

			public int IndexOf(Image image)
			{
				return this.images.IndexOf(image);
			}

			int IList.IndexOf(object value)
			{
				return this.images.IndexOf(value as Image);
			}

			/// <summary>
			/// The index of the image with the key (compared without case), or -1.
			/// </summary>
			public int IndexOfKey(string key)
			{
				if (string.IsNullOrEmpty(key))
					return -1;

				for (int i = 0; i < this.keys.Count; i++)
				{
					if (string.Compare(this.keys[i], key, true, CultureInfo.CurrentCulture) == 0)
						return i;
				}

				return -1;
			}

			void IList.Insert(int index, object value)
			{
				this.images.Insert(index, (Image)value);
				this.keys.Insert(index, null);
			}

			public void Remove(Image image)
			{
				int index = this.images.IndexOf(image);
				if (index >= 0)
					this.RemoveAt(index);
			}

			void IList.Remove(object value)
			{
				this.Remove(value as Image);
			}

			public void RemoveAt(int index)
			{
				this.images.RemoveAt(index);
				this.keys.RemoveAt(index);
			}

			public void RemoveByKey(string key)
			{
				int index = this.IndexOfKey(key);
				if (index >= 0)
					this.RemoveAt(index);
			}

			public void SetKeyName(int index, string name)
			{
				this.keys[index] = name;
			}

			void ICollection.CopyTo(Array array, int index)
			{
				((ICollection)this.images).CopyTo(array, index);
			}

			public IEnumerator GetEnumerator()
			{
				return this.images.GetEnumerator();
			}
		}

		/// <summary>
		/// Points at one image of a list, by index or by key.
		/// </summary>
		public class Indexer
		{
			private MonoImageList imageList;
			private string key = string.Empty;
			private int index = -1;

			public MonoImageList ImageList
			{
				get { return this.imageList; }
				set { this.imageList = value; }
			}

			/// <summary>
			/// The key of the image; setting it clears the index.
			/// </summary>
			public virtual string Key
			{
				get { return this.key; }
				set
				{
					this.index = -1;
					this.key = value ?? string.Empty;
				}
			}

			/// <summary>
			/// The index of the image; setting it clears the key.
			/// </summary>
			public virtual int Index
			{
				get { return this.index; }
				set
				{
					this.key = string.Empty;
					this.index = value;
				}
			}

			/// <summary>
			/// The index in the list of the image pointed at (by key when a key is set), or -1.
			/// </summary>
			public virtual int ActualIndex
			{
				get
				{
					if (this.key.Length > 0)
						return this.imageList != null ? this.imageList.Images.IndexOfKey(this.key) : -1;

					return this.index;
				}
			}
		}
	}
}
