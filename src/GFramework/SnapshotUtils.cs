/*
 * Writes an object graph into a byte buffer the caller owns and reads it back in place.
 * CaptureToBuffer and RestoreFromBuffer each set up a Writer or Reader for one pass, register the
 * root as reference 0, and walk the fields GetFields lists for the root's runtime type; each value
 * goes through WriteValue or ReadValue according to its declared type. The Reader must meet the
 * same tags in the same field order, so a buffer restores correctly only into an object whose
 * field layout matches the captured one. Two pieces of state outlive a pass: the per-type field
 * cache, and the per-root SharedRefs table, which the first capture of a root creates and which
 * restore needs for any reference the snapshot does not own. Within a pass, both sides number
 * objects and types in the order they first appear, and later occurrences write or read only that
 * number.
 */
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace GFramework
{
    /// <summary>
    /// Writes an object's fields into a byte buffer and reads them back in place.
    /// Captured: every instance field of the object (own and inherited) except those marked
    /// IgnoreSnapshot, delegates and pointers; when a class marks fields with NeedSnapshot, only
    /// those of that class. Field values are followed into primitives, strings, enums, structs,
    /// arrays, List, Dictionary, Queue, Stack and HashSet, and into objects whose type is
    /// ISnapshotable, ISnapshotData or marked DeepCopy.Snapshot. Objects of any other class (the
    /// game, data-layer templates) are not owned by the snapshot: their content is not captured,
    /// only the reference, as an index into a registry kept for the captured root object, so a
    /// restore into that root puts back the same object.
    /// Restore keeps identities: an object or collection already in place with the captured
    /// runtime type is filled in place rather than replaced, a reference captured twice is
    /// restored as one object, and a subclass in a base-typed field or list keeps its type.
    /// </summary>
    public static class SnapshotUtils
    {
        /// <summary>
        /// Tag byte written before each value held behind a reference. TagNull is a null. TagRef is
        /// followed by an int index of an object already written in this pass, where the root is 0.
        /// TagObject is followed by a type and then the content. TagKeep marks a delegate or
        /// pointer value, and the reader leaves whatever the slot currently holds.
        /// </summary>
        private const byte TagNull = 0;
        private const byte TagRef = 1;
        private const byte TagObject = 2;
        private const byte TagKeep = 3;
        /// <summary>A Type (e.g. a dictionary key of components by type), restored by name.</summary>
        private const byte TagType = 4;
        /// <summary>A reference to an object the snapshot does not own, as its index in the root's SharedRefs.</summary>
        private const byte TagShared = 5;

        /// <summary>
        /// DeclaredOnly makes each class return only its own fields; GetFields walks the base chain
        /// itself, so inherited fields are not listed twice.
        /// </summary>
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Field lists are cached per type for the whole process. GetOrAdd may run the factory more
        /// than once under contention, but every run builds the same list.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> s_fields = new ConcurrentDictionary<Type, FieldInfo[]>();
        /// <summary>Per captured root (lives as long as the root): the objects it references but does not own.</summary>
        private static readonly ConditionalWeakTable<object, SharedRefs> s_shared = new ConditionalWeakTable<object, SharedRefs>();

        /// <summary>
        /// Objects referenced from a root's snapshots but not owned by them, numbered in the order
        /// they are first met (identity-keyed), so the same world gives the same bytes and two
        /// worlds captured alike number alike. Holds them so an index resolves on restore.
        /// </summary>
        private sealed class SharedRefs
        {
            private readonly List<object> m_objects = new List<object>();
            /// <summary>
            /// An identity comparer, so two distinct objects that compare equal still get separate
            /// indexes.
            /// </summary>
            private readonly Dictionary<object, int> m_index = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);

            /// <summary>
            /// Returns the object's existing number or appends it. For example, templates A, B, A
            /// met in that order get 0, 1, 0.
            /// </summary>
            public int IndexOf(object value)
            {
                // The table is static and reached from any thread that captures this root, so the
                // lookup and the append happen under one lock.
                lock (m_objects)
                {
                    int index;
                    if (!m_index.TryGetValue(value, out index))
                    {
                        index = m_objects.Count;
                        m_index.Add(value, index);
                        m_objects.Add(value);
                    }
                    return index;
                }
            }

            public object At(int index)
            {
                lock (m_objects)
                {
                    // This happens when a buffer holds an index this root's table never reached,
                    // for instance a buffer captured from another root.
                    if (index < 0 || index >= m_objects.Count)
                        throw new InvalidOperationException("snapshot refers to an object this root never captured");
                    return m_objects[index];
                }
            }
        }

        /// <summary>
        /// Writes obj's captured fields at offset and advances offset past them.
        /// </summary>
        public static void CaptureToBuffer(object obj, byte[] buffer, ref int offset)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            // The SharedRefs is created on the first capture of this root and reused on every
            // later capture, so shared indexes stay stable across captures.
            Writer w = new Writer(buffer, offset, s_shared.GetValue(obj, _ => new SharedRefs()));
            // Registering the root first means a field that points back to the root is written as
            // TagRef 0 rather than as a second copy.
            w.Refs.Add(obj, 0);
            // Uses the runtime type, so a subclass's fields are captured even when the caller
            // holds a base-typed reference.
            w.WriteFields(obj, obj.GetType());
            // The caller's offset moves only after a full write. If Take throws partway, the
            // offset is unchanged, but the bytes already written stay in the buffer.
            offset = w.Offset;
        }

        /// <summary>
        /// Reads what CaptureToBuffer wrote for an object of the same type, starting at offset,
        /// into obj, and advances offset past it.
        /// </summary>
        public static void RestoreFromBuffer(object obj, byte[] buffer, ref int offset)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            SharedRefs shared;
            // Leaves shared null when this root was never captured. Restore still works until the
            // buffer holds a TagShared value, which then throws.
            s_shared.TryGetValue(obj, out shared);
            Reader r = new Reader(buffer, offset, shared);
            // Index 0 for the root mirrors the Writer, so a TagRef 0 resolves back to obj.
            r.Refs.Add(obj);
            // Nothing in the bytes records the root's type; the stream is read by the field order
            // of obj's runtime type.
            r.ReadFields(obj, obj.GetType());
            offset = r.Offset;
        }

        private static bool IsSnapshotClass(Type type)
        {
            // Inherited attribute lookup, so a subclass of a class marked DeepCopy.Snapshot counts
            // as a snapshot class too.
            return typeof(ISnapshotable).IsAssignableFrom(type)
                || typeof(ISnapshotData).IsAssignableFrom(type)
                || type.IsDefined(typeof(DeepCopy.SnapshotAttribute), true);
        }

        private static bool IsLeaf(Type type)
        {
            // Leaves are written bare, with no tag: a fixed width, or a length prefix for strings,
            // and four ints for a decimal.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal);
        }

        private static bool IsSkippedType(Type type)
        {
            // A field declared with one of these types is left out of GetFields. A value of one of
            // these runtime types in an object-typed slot is written as TagKeep, except a Type
            // value, which WriteValue handles first.
            return typeof(Delegate).IsAssignableFrom(type) || type.IsPointer || type == typeof(IntPtr) || type == typeof(UIntPtr)
                || typeof(Type).IsAssignableFrom(type) || typeof(MemberInfo).IsAssignableFrom(type);
        }

        /// <summary>
        /// Fields of type in a fixed order: base class fields first, each class in declaration order.
        /// </summary>
        private static FieldInfo[] GetFields(Type type)
        {
            return s_fields.GetOrAdd(type, t =>
            {
                List<Type> chain = new List<Type>();
                // Builds the chain root class first. It stops at object and ValueType, which
                // contribute no fields.
                for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
                    chain.Insert(0, c);
                List<FieldInfo> result = new List<FieldInfo>();
                foreach (Type c in chain)
                {
                    FieldInfo[] declared = c.GetFields(FieldFlags);
                    // Selection is decided per class. A NeedSnapshot field in one class narrows
                    // only that class's own fields; its base and derived classes still contribute
                    // all of theirs.
                    bool selective = false;
                    foreach (FieldInfo f in declared)
                        if (f.IsDefined(typeof(NeedSnapshotAttribute), false)) selective = true;
                    foreach (FieldInfo f in declared)
                    {
                        if (f.IsLiteral || f.IsStatic) continue;
                        // IgnoreSnapshot wins over NeedSnapshot when a field carries both.
                        if (f.IsDefined(typeof(DeepCopy.IgnoreSnapshotAttribute), true)) continue;
                        if (selective && !f.IsDefined(typeof(NeedSnapshotAttribute), false)) continue;
                        if (IsSkippedType(f.FieldType)) continue;
                        result.Add(f);
                    }
                }
                return result.ToArray();
            });
        }

        private static Type GetGenericCollection(Type type, out Type[] args)
        {
            args = null;
            if (!type.IsGenericType) return null;
            Type def = type.GetGenericTypeDefinition();
            // Only these exact generic definitions match. A class such as one deriving from
            // List<int> is not itself generic, so it returns null here; unless it is a snapshot
            // class, it is stored as a shared reference.
            if (def == typeof(List<>) || def == typeof(Dictionary<,>) || def == typeof(Queue<>) || def == typeof(Stack<>) || def == typeof(HashSet<>))
            {
                args = type.GetGenericArguments();
                return def;
            }
            return null;
        }

        private sealed class Writer
        {
            private readonly byte[] m_buffer;
            public int Offset;
            /// <summary>
            /// Numbers each reference object by the order it is first written. The Reader's Refs
            /// list must fill in the same order for TagRef indexes to match.
            /// </summary>
            public readonly Dictionary<object, int> Refs = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
            /// <summary>
            /// The first occurrence of a type writes -1 followed by its assembly-qualified name and
            /// takes the next number. For example, a second List&lt;int&gt; writes just 0 if it was
            /// the first type met.
            /// </summary>
            private readonly Dictionary<Type, int> m_types = new Dictionary<Type, int>();
            private readonly SharedRefs m_shared;

            public Writer(byte[] buffer, int offset, SharedRefs shared)
            {
                m_buffer = buffer ?? throw new ArgumentNullException(nameof(buffer));
                Offset = offset;
                m_shared = shared;
            }

            private Span<byte> Take(int size)
            {
                // Checks the bounds before anything is written for this value, then advances the
                // offset past the returned span.
                if (Offset < 0 || Offset + size > m_buffer.Length)
                    throw new InvalidOperationException("snapshot buffer too small");
                Span<byte> span = new Span<byte>(m_buffer, Offset, size);
                Offset += size;
                return span;
            }

            private void WriteByte(byte b) { Take(1)[0] = b; }
            private void WriteInt(int v) { BinaryPrimitives.WriteInt32LittleEndian(Take(4), v); }

            private void WriteString(string s)
            {
                // A length of -1 keeps null apart from the empty string, which writes length 0.
                if (s == null) { WriteInt(-1); return; }
                byte[] bytes = Encoding.UTF8.GetBytes(s);
                WriteInt(bytes.Length);
                bytes.CopyTo(Take(bytes.Length));
            }

            private void WriteType(Type type)
            {
                int index;
                if (m_types.TryGetValue(type, out index)) { WriteInt(index); return; }
                m_types.Add(type, m_types.Count);
                WriteInt(-1);
                WriteString(type.AssemblyQualifiedName);
            }

            public void WriteFields(object obj, Type type)
            {
                foreach (FieldInfo f in GetFields(type))
                    WriteValue(f.FieldType, f.GetValue(obj));
            }

            private void WriteLeaf(Type type, object value)
            {
                // An enum is written as its underlying integer. All widths use little-endian
                // order, so the bytes are the same on any machine.
                if (type.IsEnum) type = Enum.GetUnderlyingType(type);
                switch (Type.GetTypeCode(type))
                {
                    case TypeCode.Boolean: WriteByte((bool)value ? (byte)1 : (byte)0); break;
                    case TypeCode.Byte: WriteByte((byte)value); break;
                    case TypeCode.SByte: WriteByte((byte)(sbyte)value); break;
                    case TypeCode.Int16: BinaryPrimitives.WriteInt16LittleEndian(Take(2), (short)value); break;
                    case TypeCode.UInt16: BinaryPrimitives.WriteUInt16LittleEndian(Take(2), (ushort)value); break;
                    case TypeCode.Char: BinaryPrimitives.WriteUInt16LittleEndian(Take(2), (char)value); break;
                    case TypeCode.Int32: WriteInt((int)value); break;
                    case TypeCode.UInt32: BinaryPrimitives.WriteUInt32LittleEndian(Take(4), (uint)value); break;
                    case TypeCode.Int64: BinaryPrimitives.WriteInt64LittleEndian(Take(8), (long)value); break;
                    case TypeCode.UInt64: BinaryPrimitives.WriteUInt64LittleEndian(Take(8), (ulong)value); break;
                    case TypeCode.Single: BinaryPrimitives.WriteSingleLittleEndian(Take(4), (float)value); break;
                    case TypeCode.Double: BinaryPrimitives.WriteDoubleLittleEndian(Take(8), (double)value); break;
                    case TypeCode.Decimal:
                        foreach (int part in decimal.GetBits((decimal)value)) WriteInt(part);
                        break;
                    case TypeCode.String: WriteString((string)value); break;
                    default: throw new NotSupportedException("snapshot leaf type " + type);
                }
            }

            /// <summary>
            /// Leaves and structs are written as they are; anything else behind a reference gets a
            /// tag, and new objects their runtime type.
            /// </summary>
            private void WriteValue(Type declared, object value)
            {
                // A leaf declared type is written without a tag, so the reader relies on the same
                // declared type to know the width.
                if (IsLeaf(declared)) { WriteLeaf(declared, value); return; }
                Type nullable = Nullable.GetUnderlyingType(declared);
                if (nullable != null)
                {
                    // A presence byte; the boxed value of a Nullable is either null or the
                    // underlying value.
                    WriteByte(value != null ? (byte)1 : (byte)0);
                    if (value != null) WriteValue(nullable, value);
                    return;
                }
                // A struct field is written inline with no tag and no identity, field by field in
                // GetFields order.
                if (declared.IsValueType) { WriteFields(value, declared); return; }

                if (value == null) { WriteByte(TagNull); return; }
                Type type = value.GetType();
                // Checked before IsSkippedType, because a Type's runtime class would otherwise
                // fall under the skipped types and be written as TagKeep.
                if (value is Type) { WriteByte(TagType); WriteType((Type)value); return; }
                if (IsSkippedType(type)) { WriteByte(TagKeep); return; }
                if (!IsCapturable(type))
                {
                    WriteByte(TagShared);
                    WriteInt(m_shared.IndexOf(value));
                    return;
                }
                // A boxed leaf in an object-typed slot needs its type written, since the declared
                // type does not fix the width.
                if (IsLeaf(type))
                {
                    WriteByte(TagObject);
                    WriteType(type);
                    WriteLeaf(type, value);
                    return;
                }
                int id;
                // Only reference types are looked up; a boxed struct met twice is written twice.
                if (!type.IsValueType && Refs.TryGetValue(value, out id))
                {
                    WriteByte(TagRef);
                    WriteInt(id);
                    return;
                }
                WriteByte(TagObject);
                WriteType(type);
                // Registered before its content, so a cycle that leads back to this object writes
                // TagRef. ReadObject adds to Refs at the same point.
                if (!type.IsValueType) Refs.Add(value, Refs.Count);
                WriteContent(type, value);
            }

            private static bool IsCapturable(Type type)
            {
                if (IsSkippedType(type)) return false;
                // Boxed structs and arrays are always owned, whatever their element type; each
                // element then goes through WriteValue on its own.
                if (IsLeaf(type) || type.IsValueType || type.IsArray) return true;
                Type[] args;
                if (GetGenericCollection(type, out args) != null) return true;
                return IsSnapshotClass(type);
            }

            private void WriteContent(Type type, object value)
            {
                if (type.IsValueType) { WriteFields(value, type); return; }
                if (type.IsArray)
                {
                    Array array = (Array)value;
                    // Only one-dimensional arrays; any other rank throws. A jagged array passes,
                    // since each inner array is a separate value.
                    if (array.Rank != 1) throw new NotSupportedException("snapshot of multi-dimensional array " + type);
                    Type elem = type.GetElementType();
                    WriteInt(array.Length);
                    for (int i = 0; i < array.Length; i++) WriteValue(elem, array.GetValue(i));
                    return;
                }
                Type[] args;
                Type def = GetGenericCollection(type, out args);
                if (def == typeof(Dictionary<,>))
                {
                    IDictionary dict = (IDictionary)value;
                    // The count, then key and value pairs in the dictionary's enumeration order.
                    WriteInt(dict.Count);
                    foreach (DictionaryEntry e in dict)
                    {
                        WriteValue(args[0], e.Key);
                        WriteValue(args[1], e.Value);
                    }
                    return;
                }
                if (def != null)
                {
                    List<object> items = new List<object>();
                    // Copied first to get a count that works for every collection kind. A Queue
                    // enumerates head first, a Stack top first, and a HashSet in its own order.
                    foreach (object item in (IEnumerable)value) items.Add(item);
                    WriteInt(items.Count);
                    foreach (object item in items) WriteValue(args[0], item);
                    return;
                }
                WriteFields(value, type);
            }
        }

        private sealed class Reader
        {
            private readonly byte[] m_buffer;
            public int Offset;
            /// <summary>
            /// Filled in the order objects are met, matching the Writer's numbering, so ReadInt
            /// after TagRef indexes it directly.
            /// </summary>
            public readonly List<object> Refs = new List<object>();
            private readonly List<Type> m_types = new List<Type>();
            /// <summary>Objects already restored in this pass: a live object shared by two slots is reused for the first only.</summary>
            private readonly HashSet<object> m_restored = new HashSet<object>(ReferenceEqualityComparer.Instance);
            private readonly SharedRefs m_shared;

            public Reader(byte[] buffer, int offset, SharedRefs shared)
            {
                m_buffer = buffer ?? throw new ArgumentNullException(nameof(buffer));
                Offset = offset;
                m_shared = shared;
            }

            private ReadOnlySpan<byte> Take(int size)
            {
                // Throws when the buffer is shorter than what the stream says follows.
                if (Offset < 0 || Offset + size > m_buffer.Length)
                    throw new InvalidOperationException("snapshot buffer ends early");
                ReadOnlySpan<byte> span = new ReadOnlySpan<byte>(m_buffer, Offset, size);
                Offset += size;
                return span;
            }

            private byte ReadByte() { return Take(1)[0]; }
            private int ReadInt() { return BinaryPrimitives.ReadInt32LittleEndian(Take(4)); }

            private string ReadString()
            {
                int length = ReadInt();
                if (length < 0) return null;
                return Encoding.UTF8.GetString(Take(length));
            }

            private Type ReadType()
            {
                int index = ReadInt();
                if (index >= 0) return m_types[index];
                string name = ReadString();
                // Throws if the named type cannot be loaded in this process.
                Type type = Type.GetType(name, true);
                m_types.Add(type);
                return type;
            }

            public void ReadFields(object obj, Type type)
            {
                foreach (FieldInfo f in GetFields(type))
                    f.SetValue(obj, ReadValue(f.FieldType, f.GetValue(obj)));
            }

            private object ReadLeaf(Type type)
            {
                Type raw = type.IsEnum ? Enum.GetUnderlyingType(type) : type;
                object value;
                switch (Type.GetTypeCode(raw))
                {
                    case TypeCode.Boolean: value = ReadByte() != 0; break;
                    case TypeCode.Byte: value = ReadByte(); break;
                    case TypeCode.SByte: value = (sbyte)ReadByte(); break;
                    case TypeCode.Int16: value = BinaryPrimitives.ReadInt16LittleEndian(Take(2)); break;
                    case TypeCode.UInt16: value = BinaryPrimitives.ReadUInt16LittleEndian(Take(2)); break;
                    case TypeCode.Char: value = (char)BinaryPrimitives.ReadUInt16LittleEndian(Take(2)); break;
                    case TypeCode.Int32: value = ReadInt(); break;
                    case TypeCode.UInt32: value = BinaryPrimitives.ReadUInt32LittleEndian(Take(4)); break;
                    case TypeCode.Int64: value = BinaryPrimitives.ReadInt64LittleEndian(Take(8)); break;
                    case TypeCode.UInt64: value = BinaryPrimitives.ReadUInt64LittleEndian(Take(8)); break;
                    case TypeCode.Single: value = BinaryPrimitives.ReadSingleLittleEndian(Take(4)); break;
                    case TypeCode.Double: value = BinaryPrimitives.ReadDoubleLittleEndian(Take(8)); break;
                    case TypeCode.Decimal: value = new decimal(new int[] { ReadInt(), ReadInt(), ReadInt(), ReadInt() }); break;
                    case TypeCode.String: return ReadString();
                    default: throw new NotSupportedException("snapshot leaf type " + type);
                }
                // Converts the underlying integer back to the enum type the slot expects.
                return type.IsEnum ? Enum.ToObject(type, value) : value;
            }

            /// <summary>
            /// Returns the restored value for a slot that currently holds current, reusing current
            /// when it has the captured runtime type.
            /// </summary>
            private object ReadValue(Type declared, object current)
            {
                if (IsLeaf(declared)) return ReadLeaf(declared);
                Type nullable = Nullable.GetUnderlyingType(declared);
                if (nullable != null)
                    return ReadByte() != 0 ? ReadValue(nullable, current) : null;
                if (declared.IsValueType)
                {
                    // current is null when no slot exists yet, such as a dictionary key or a list
                    // item beyond the old count. The struct is then created uninitialized, with no
                    // constructor run.
                    object boxed = current ?? RuntimeHelpers.GetUninitializedObject(declared);
                    ReadFields(boxed, declared);
                    return boxed;
                }

                byte tag = ReadByte();
                switch (tag)
                {
                    case TagNull: return null;
                    // A delegate or pointer slot keeps its live value across a restore.
                    case TagKeep: return current;
                    case TagRef: return Refs[ReadInt()];
                    case TagType: return ReadType();
                    case TagShared:
                        if (m_shared == null) throw new InvalidOperationException("snapshot refers to an object this root never captured");
                        return m_shared.At(ReadInt());
                    case TagObject: break;
                    default: throw new InvalidOperationException("bad snapshot tag " + tag);
                }
                Type type = ReadType();
                if (IsLeaf(type)) return ReadLeaf(type);
                if (type.IsValueType)
                {
                    // A boxed struct is reused only when the slot's boxed value has exactly the
                    // captured type.
                    object boxed = current != null && current.GetType() == type ? current : RuntimeHelpers.GetUninitializedObject(type);
                    ReadFields(boxed, type);
                    return boxed;
                }
                return ReadObject(type, current);
            }

            private object ReadObject(Type type, object current)
            {
                // Reuse needs the exact captured type and an object not yet filled in this pass.
                // For example, if two fields share live list L but the buffer holds two separate
                // lists, the first field reuses L and the second gets a new list.
                bool reuse = current != null && current.GetType() == type && !m_restored.Contains(current);
                if (type.IsArray)
                {
                    int length = ReadInt();
                    // A live array is reused only when its length matches; otherwise a new one is
                    // created, whose element slots start at the default.
                    Array array = reuse && ((Array)current).Length == length ? (Array)current : Array.CreateInstance(type.GetElementType(), length);
                    // Registered before the elements are read, as the Writer does, so an element
                    // that refers back to this array resolves to it.
                    Refs.Add(array);
                    m_restored.Add(array);
                    Type elem = type.GetElementType();
                    for (int i = 0; i < length; i++) array.SetValue(ReadValue(elem, array.GetValue(i)), i);
                    return array;
                }

                object obj = reuse ? current : Create(type);
                Refs.Add(obj);
                m_restored.Add(obj);
                Type[] args;
                Type def = GetGenericCollection(type, out args);
                if (def == typeof(Dictionary<,>))
                {
                    IDictionary dict = (IDictionary)obj;
                    Dictionary<object, object> old = new Dictionary<object, object>();
                    // The old entries are kept under a default-equality lookup so that a restored
                    // key equal to an old one can hand its old value to ReadValue for reuse. Keys
                    // themselves are always read fresh.
                    foreach (DictionaryEntry e in dict) old[e.Key] = e.Value;
                    dict.Clear();
                    int count = ReadInt();
                    for (int i = 0; i < count; i++)
                    {
                        object key = ReadValue(args[0], null);
                        object oldValue;
                        old.TryGetValue(key, out oldValue);
                        dict[key] = ReadValue(args[1], oldValue);
                    }
                }
                else if (def != null)
                {
                    List<object> old = new List<object>();
                    foreach (object item in (IEnumerable)obj) old.Add(item);
                    type.GetMethod("Clear", Type.EmptyTypes).Invoke(obj, null);
                    int count = ReadInt();
                    object[] items = new object[count];
                    // Old items are matched by position. For example, with an old list of 3 and a
                    // captured count of 5, items 3 and 4 get no current to reuse.
                    for (int i = 0; i < count; i++) items[i] = ReadValue(args[0], i < old.Count ? old[i] : null);
                    string addName = def == typeof(Queue<>) ? "Enqueue" : def == typeof(Stack<>) ? "Push" : "Add";
                    MethodInfo add = type.GetMethod(addName, new Type[] { args[0] });
                    // A stack enumerates from the top, so it is pushed back bottom first.
                    if (def == typeof(Stack<>)) Array.Reverse(items);
                    foreach (object item in items) add.Invoke(obj, new object[] { item });
                }
                else
                {
                    // A snapshot class that is not a collection is filled field by field, using
                    // the same GetFields order.
                    ReadFields(obj, type);
                }
                return obj;
            }

            private static object Create(Type type)
            {
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                // A parameterless constructor, public or not, runs if one exists. Otherwise the
                // object is created without running any constructor or field initializer, so
                // fields outside the snapshot stay at their defaults.
                return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
            }
        }
    }
}
