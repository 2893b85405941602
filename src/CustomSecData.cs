/*
 * Holds one field of each primitive, string, enum, array, list, nested list, dictionary and queue
 * kind, plus nested CustomThirdData objects, and writes them to or reads them back from a byte
 * buffer through SnapshotUtils. Init sets a known starting state. Change rewrites nearly every
 * field and grows the collections. Print logs all of them, so its output after Init can be set
 * beside its output after Change or after a restore. CustomThirdData_2 extends CustomThirdData
 * with a string and is stored in a list typed as the base class, so that element's runtime type
 * matters to Change and Print.
 */
using GFramework;
using UnityEngine;

namespace BattleLogic
{
    public class CustomSecData:ISnapshotable
    {
       public byte   _byte_data;
       public short  _short_data;
       public ushort _ushort_data;
       public int    _int_data;
       public uint   _uint_data;
       public int    _long_data;
       public uint   _ulong_data;

       public float  _float_data;
       public double _double_data;
       public bool   _bool_data;
       public string _string_data;

       public CustumType _enum_data;

       public int[]      _array_data;

       /// <summary>
       /// Init leaves this null and Change first creates it, so Print takes the null branch until
       /// Change has run.
       /// </summary>
       public CustomThirdData _obj_data;
       public CustomThirdData[]         _array_data2;
       public System.Collections.Generic.List<int>                  _lst_data;
       public System.Collections.Generic.List<CustomThirdData>          _lst_data2;
       public System.Collections.Generic.List<System.Collections.Generic.List<CustomThirdData>> _lst_data3;
       public System.Collections.Generic.Dictionary<string, CustomThirdData> _dict_data;
       public System.Collections.Generic.Queue<CustomThirdData> queue_data;

       /// <summary>
       /// Must run before Change or Print, which index the arrays and lists created here without
       /// null checks; calling it again replaces each collection it creates with a fresh one.
       /// </summary>
       public void Init()
       {
           _byte_data = 1;
           _short_data = -2;
           _ushort_data = 2;
           _int_data = -1000;
           _uint_data = 1000;
           _long_data = -100000;
           _ulong_data = 100000;
           _float_data = 1.0f;
           _double_data = 1.0f;
           _bool_data = true;
           _string_data = "Hello Predict";
           _enum_data = CustumType.CT_1;
           _array_data = new int[3];
           _array_data[0] = 1;
           _array_data[1] = 2;
           _array_data[2] = 3;

           _array_data2           = new CustomThirdData[1];
           _array_data2[0]        = new CustomThirdData();
           _array_data2[0]._t_int_data = 3;

           _lst_data = new System.Collections.Generic.List<int>();
           _lst_data.Add(1);
           _lst_data.Add(2);
           _lst_data.Add(3);

           _lst_data2 = new System.Collections.Generic.List<CustomThirdData>();
           // The element is a CustomThirdData_2 stored through the base type: Change casts it back
           // with as to reach _t_string_data, and Print reaches its override through the virtual
           // call.
           CustomThirdData_2 custom_third_data2          = new CustomThirdData_2();
           custom_third_data2._t_int_data = 13;
           custom_third_data2._t_string_data = "string_data";
           _lst_data2.Add(custom_third_data2);

           _dict_data                          = new System.Collections.Generic.Dictionary<string, CustomThirdData>();
           CustomThirdData custom_third_data_0 = new CustomThirdData();
           custom_third_data_0._t_int_data = 5;
           _dict_data.Add("key1", custom_third_data_0);

           // Starts empty, so Print reports Count 0 after Init and 1 after Change.
           queue_data = new System.Collections.Generic.Queue<CustomThirdData>();
       }

       /// <summary>
       /// Expects Init to have run. A second call appends 4 to _lst_data again and then throws at
       /// Dictionary.Add, because "key2" is already present.
       /// </summary>
       public void Change()
       {
           _byte_data  = 2;
           _short_data = -3;
           _ushort_data  = 3;
           _int_data = -2000;
           _uint_data = 2000;
           _long_data = -200000;
           _ulong_data = 200000;
           _float_data = 2.0f;
           _double_data  = 2.0f;
           _bool_data     = false;
           _string_data = "Hello Predict Change";
           _enum_data = CustumType.CT_2;
           _array_data[0] = 10;
           _array_data[1] = 20;
           _array_data[2] = 30;
           _array_data2[0]._t_int_data = 30;
           // Unlike the in-place edits above, this replaces a null reference with a new object,
           // which changes the branch Print takes for _obj_data.
           _obj_data = new CustomThirdData();
           _obj_data._t_int_data = 8;
           _lst_data.Add(4);
           _lst_data2[0]._t_int_data           = 40;
           ((_lst_data2[0] as CustomThirdData_2)._t_string_data) = "string_data changed";
           CustomThirdData custom_third_data = new CustomThirdData();
           custom_third_data._t_int_data = 50;
           _dict_data.Add("key2", custom_third_data);
           CustomThirdData custom_third_data_2 = new CustomThirdData();
           custom_third_data_2._t_int_data = 11;
           queue_data.Enqueue(custom_third_data_2);
       }

       /// <summary>
       /// After Init this logs _lst_data0..2 as 1, 2, 3, one _lst_data2 entry with 13 and
       /// "string_data", key1 with 5, and queue Count 0. After Change it adds _lst_data3 as 4, logs
       /// 40 with the changed string, adds key2 with 50, and reports Count 1.
       /// </summary>
       public void Print()
       {
           LSLog.Log(LSLogTag.Default, "_byte_data:"+_byte_data);
           LSLog.Log(LSLogTag.Default, "_short_data:"+_short_data);
           LSLog.Log(LSLogTag.Default, "_ushort_data:"+_ushort_data);
           LSLog.Log(LSLogTag.Default, "_int_data:"+_int_data);
           LSLog.Log(LSLogTag.Default, "_uint_data:"+_uint_data);
           LSLog.Log(LSLogTag.Default, "_long_data:"+_long_data);
           LSLog.Log(LSLogTag.Default, "_ulong_data:"+_ulong_data);
           LSLog.Log(LSLogTag.Default, "_float_data:"+_float_data);
           LSLog.Log(LSLogTag.Default, "_double_data:"+_double_data);
           LSLog.Log(LSLogTag.Default, "_bool_data:"+_bool_data);
           LSLog.Log(LSLogTag.Default, "_string_data:"+_string_data);
           LSLog.Log(LSLogTag.Default, "_enum_data:"+_enum_data);
           LSLog.Log(LSLogTag.Default, "_array_data[0]:"+_array_data[0]);
           LSLog.Log(LSLogTag.Default, "_array_data[1]:"+_array_data[1]);
           LSLog.Log(LSLogTag.Default, "_array_data[2]:"+_array_data[2]);
           LSLog.Log(LSLogTag.Default, "_array_data2[0]._t_int_data:" + _array_data2[0]._t_int_data);
           if (_obj_data == null)
           {
               LSLog.Log(LSLogTag.Default, "_obj_data == null");
           }
           else
           {
               LSLog.Log(LSLogTag.Default, "_obj_data._t_int_data:" + _obj_data._t_int_data);
           }
           for (int i = 0; i < _lst_data.Count; i++)
           {
               LSLog.LogFormat(LSLogTag.Default, "_lst_data{0}:{1}", i, _lst_data[i]);
           }
           LSLog.LogFormat(LSLogTag.Default, "_lst_data2-->");
           for (int i = 0; i < _lst_data2.Count; i++)
           {
               _lst_data2[i].Print();
           }
           foreach (var pair in _dict_data)
           {
               // Value is concatenated through its ToString, which the classes here do not
               // override, before Print logs its fields.
               LSLog.LogFormat(LSLogTag.Default, "_dict_data key:{0} value:{1}", pair.Key, pair.Value);
               pair.Value.Print();
           }
           LSLog.LogFormat(LSLogTag.Default, "queue_data Count:{0}", queue_data.Count);
           foreach (var pair in queue_data)
           {
               pair.Print();
           }
       }

       /// <summary>
       /// Hands this object, the buffer and the caller's offset to SnapshotUtils; offset is passed
       /// by ref so the helper can move the caller's position.
       /// </summary>
       public void CaptureSnapshot(byte[] buffer, ref int offset)
       {
           SnapshotUtils.CaptureToBuffer(this, buffer, ref offset);
       }

       /// <summary>
       /// Mirrors CaptureSnapshot, reading from the same buffer at the caller's offset.
       /// </summary>
       public void RestoreSnapshot(byte[] buffer, ref int offset)
       {
           SnapshotUtils.RestoreFromBuffer(this, buffer, ref offset);
       }
    }

    /// <summary>
    /// Adds a string to the base int; the Print override logs the base field first and then the
    /// string.
    /// </summary>
    public class CustomThirdData_2: CustomThirdData
    {
       public string    _t_string_data;

       public override void Print()
       {
           base.Print();
           LSLog.LogFormat(LSLogTag.Default, "_t_string_data:{0}", _t_string_data);
       }
    }

    /// <summary>
    /// Element type used in CustomSecData's array, list, dictionary and queue; Print is virtual, so
    /// containers typed as this class still log subclass fields.
    /// </summary>
    public class CustomThirdData:ISnapshotable
    {
        public int _t_int_data;

        public virtual void Print()
        {
            LSLog.LogFormat(LSLogTag.Default, "_t_int_data:{0}", _t_int_data);
        }

        public void CaptureSnapshot(byte[] buffer, ref int offset)
        {
            SnapshotUtils.CaptureToBuffer(this, buffer, ref offset);
        }

        public void RestoreSnapshot(byte[] buffer, ref int offset)
        {
            SnapshotUtils.RestoreFromBuffer(this, buffer, ref offset);
        }
    }
}
