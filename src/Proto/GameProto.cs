/*
 * Static methods that serialize request bodies by passing typed fields to proto_util writers,
 * which put them into a MemoryStream the caller supplies. Each class groups methods under one
 * numeric prefix. Each method writes its parameters in the order they are declared, so a method's
 * parameter list is its body layout. Methods that take only msdata write nothing. List parameters
 * are written through proto_util.writeLoopUInt or PCustomDataType.PActiveTrump.writeLoop. No
 * method creates, rewinds or flushes the stream, so the caller controls where writing starts and
 * what is done with the bytes afterward.
 */
using System.Collections.Generic;
using System.IO;

namespace Proto {
/// <summary>
/// Methods under the 14 prefix mostly write a uint id first and then zero to two further fields.
/// </summary>
public class Module_14 {
	/// <summary>
	/// The width of n is set by its byte type, so values are limited to 0–255.
	/// </summary>
	public static void write_14_1(MemoryStream msdata, uint id, byte n){
		proto_util.writeUInt(msdata, id);
		proto_util.writeUByte(msdata, n);
	}
	public static void write_14_2(MemoryStream msdata, uint id){
		proto_util.writeUInt(msdata, id);
	}
	/// <summary>
	/// write_14_3 and write_14_8 write the same body: a uint followed by a byte. Nothing in the
	/// body tells them apart.
	/// </summary>
	public static void write_14_3(MemoryStream msdata, uint id, byte repos){
		proto_util.writeUInt(msdata, id);
		proto_util.writeUByte(msdata, repos);
	}
	/// <summary>
	/// The reader takes the first uint as prevId and the second as nextId, so swapping the
	/// arguments changes their meaning without any error.
	/// </summary>
	public static void write_14_4(MemoryStream msdata, uint prevId, uint nextId){
		proto_util.writeUInt(msdata, prevId);
		proto_util.writeUInt(msdata, nextId);
	}
	/// <summary>
	/// The list is handed whole to writeLoopUInt, which handles any count and framing. This method
	/// adds no fields of its own.
	/// </summary>
	public static void write_14_5(MemoryStream msdata, List<uint> list){
		proto_util.writeLoopUInt(msdata, list);
	}
	public static void write_14_6(MemoryStream msdata, uint id){
		proto_util.writeUInt(msdata, id);
	}
	public static void write_14_7(MemoryStream msdata, uint id){
		proto_util.writeUInt(msdata, id);
	}
	public static void write_14_8(MemoryStream msdata, uint id, byte repos){
		proto_util.writeUInt(msdata, id);
		proto_util.writeUByte(msdata, repos);
	}
	public static void write_14_9(MemoryStream msdata, uint goodsId){
		proto_util.writeUInt(msdata, goodsId);
	}
	public static void write_14_10(MemoryStream msdata, uint id){
		proto_util.writeUInt(msdata, id);
	}
	/// <summary>
	/// The three fields go out in this order: uint, bool, then the lockIds list. Reordering these
	/// calls would make the reader misread every field after the first.
	/// </summary>
	public static void write_14_11(MemoryStream msdata, uint id, bool isautobuy,List<uint> lockIds){
		proto_util.writeUInt(msdata, id);
		proto_util.writeBool(msdata, isautobuy);
		proto_util.writeLoopUInt(msdata, lockIds);
	}
	public static void write_14_12(MemoryStream msdata, uint id){
		proto_util.writeUInt(msdata, id);
	}
	/// <summary>
	/// write_14_21 and write_14_22 produce identical bodies, each made of two uints.
	/// </summary>
	public static void write_14_21(MemoryStream msdata, uint id, uint stoneid){
		proto_util.writeUInt(msdata, id);
		proto_util.writeUInt(msdata, stoneid);
	}
	public static void write_14_22(MemoryStream msdata, uint id, uint stoneid){
		proto_util.writeUInt(msdata, id);
		proto_util.writeUInt(msdata, stoneid);
	}
	/// <summary>
	/// This body is the two-uint layout of write_14_21 with a third uint, upgradeid, added after
	/// it.
	/// </summary>
	public static void write_14_23(MemoryStream msdata, uint id, uint stoneid, uint upgradeid){
		proto_util.writeUInt(msdata, id);
		proto_util.writeUInt(msdata, stoneid);
		proto_util.writeUInt(msdata, upgradeid);
	}
}

public class Module_15 {
	/// <summary>
	/// The body is a byte followed by two uints. For example, page 2, id 100 and num 5 are written
	/// in exactly that sequence.
	/// </summary>
	public static void write_15_1(MemoryStream msdata, byte page, uint id, uint num){
		proto_util.writeUByte(msdata, page);
		proto_util.writeUInt(msdata, id);
		proto_util.writeUInt(msdata, num);
	}
	public static void write_15_2(MemoryStream msdata, byte page){
		proto_util.writeUByte(msdata, page);
	}
}

/// <summary>
/// Both methods here write only byte fields. write_16_2 adds pos after type.
/// </summary>
public class Module_16 {
	public static void write_16_1(MemoryStream msdata, byte type){
		proto_util.writeUByte(msdata, type);
	}
	public static void write_16_2(MemoryStream msdata, byte type, byte pos){
		proto_util.writeUByte(msdata, type);
		proto_util.writeUByte(msdata, pos);
	}
}

public class Module_17 {
	/// <summary>
	/// The body is empty: msdata is passed back unchanged, and only the call itself distinguishes
	/// this request.
	/// </summary>
	public static void write_17_1(MemoryStream msdata){
	}
	public static void write_17_2(MemoryStream msdata, uint type){
		proto_util.writeUInt(msdata, type);
	}
	public static void write_17_3(MemoryStream msdata){
	}
}

public class Module_18 {
	public static void write_18_1(MemoryStream msdata){
	}
	public static void write_18_2(MemoryStream msdata, uint id, uint type){
		proto_util.writeUInt(msdata, id);
		proto_util.writeUInt(msdata, type);
	}
}

public class Module_20 {
	/// <summary>
	/// The type field is a ushort here, so it holds 0–65535, unlike the byte-sized type fields in
	/// Module_16.
	/// </summary>
	public static void write_20_1(MemoryStream msdata, ushort type, byte page){
		proto_util.writeUShort(msdata, type);
		proto_util.writeUByte(msdata, page);
	}
}

/// <summary>
/// All three methods in this class write nothing.
/// </summary>
public class Module_22 {
	public static void write_22_1(MemoryStream msdata){
	}
	public static void write_22_3(MemoryStream msdata){
	}
	public static void write_22_4(MemoryStream msdata){
	}
}

public class Module_23 {
	public static void write_23_1(MemoryStream msdata){
	}
	public static void write_23_3(MemoryStream msdata, uint id){
		proto_util.writeUInt(msdata, id);
	}
	public static void write_23_4(MemoryStream msdata){
	}
	public static void write_23_5(MemoryStream msdata, uint num){
		proto_util.writeUInt(msdata, num);
	}
}

public class Module_25 {
	/// <summary>
	/// Every method in this class except write_25_4 has an empty body.
	/// </summary>
	public static void write_25_0(MemoryStream msdata){
	}
	public static void write_25_1(MemoryStream msdata){
	}
	public static void write_25_2(MemoryStream msdata){
	}
	public static void write_25_3(MemoryStream msdata){
	}
	public static void write_25_4(MemoryStream msdata, byte index){
		proto_util.writeUByte(msdata, index);
	}
}

public class Module_27 {
	public static void write_27_0(MemoryStream msdata){
	}
	/// <summary>
	/// takeid is limited to 0–255 because it is written with writeUByte.
	/// </summary>
	public static void write_27_1(MemoryStream msdata, byte takeid){
		proto_util.writeUByte(msdata, takeid);
	}
	public static void write_27_2(MemoryStream msdata){
	}
}

public class Module_28 {
	public static void write_28_1(MemoryStream msdata){
	}
	public static void write_28_2(MemoryStream msdata){
	}
}

public class Module_32 {
	public static void write_32_1(MemoryStream msdata){
	}
	public static void write_32_2(MemoryStream msdata, byte vip){
		proto_util.writeUByte(msdata, vip);
	}
}

public class Module_33 {
	public static void write_33_1(MemoryStream msdata){
	}
	public static void write_33_2(MemoryStream msdata, byte type){
		proto_util.writeUByte(msdata, type);
	}
	public static void write_33_3(MemoryStream msdata){
	}
	public static void write_33_4(MemoryStream msdata, uint todayId){
		proto_util.writeUInt(msdata, todayId);
	}
	public static void write_33_5(MemoryStream msdata){
	}
}

public class Module_34 {
	public static void write_34_1(MemoryStream msdata){
	}
	/// <summary>
	/// The fields have mixed widths: a ushort type and then a uint subtype.
	/// </summary>
	public static void write_34_2(MemoryStream msdata, ushort type, uint subtype){
		proto_util.writeUShort(msdata, type);
		proto_util.writeUInt(msdata, subtype);
	}
}

public class Module_35 {
	public static void write_35_1(MemoryStream msdata){
	}
	/// <summary>
	/// The body mixes four widths in this order: byte, ulong, uint, ushort. For example, type 1,
	/// objectId 9000000000, buffId 7 and lvl 3 are written as those four fields in sequence.
	/// </summary>
	public static void write_35_2(MemoryStream msdata, byte type, ulong objectId, uint buffId, ushort lvl){
		proto_util.writeUByte(msdata, type);
		// objectId is the only ulong in this class, which allows values above the uint maximum of
		// 4294967295.
		proto_util.writeULong(msdata, objectId);
		proto_util.writeUInt(msdata, buffId);
		proto_util.writeUShort(msdata, lvl);
	}
	/// <summary>
	/// This body is write_35_2 without the trailing ushort lvl.
	/// </summary>
	public static void write_35_4(MemoryStream msdata, byte type, ulong objectId, uint buffId){
		proto_util.writeUByte(msdata, type);
		proto_util.writeULong(msdata, objectId);
		proto_util.writeUInt(msdata, buffId);
	}
	public static void write_35_6(MemoryStream msdata, uint buffId, uint hp, uint mp){
		proto_util.writeUInt(msdata, buffId);
		proto_util.writeUInt(msdata, hp);
		proto_util.writeUInt(msdata, mp);
	}
}

public class Module_36 {
	public static void write_36_1(MemoryStream msdata){
	}
	/// <summary>
	/// The list is serialized entirely by PActiveTrump.writeLoop, with no other field before or
	/// after it.
	/// </summary>
	public static void write_36_3(MemoryStream msdata, List<PCustomDataType.PActiveTrump> arrayList){
		PCustomDataType.PActiveTrump.writeLoop(msdata, arrayList);
	}
	public static void write_36_4(MemoryStream msdata){
	}
	public static void write_36_5(MemoryStream msdata){
	}
	public static void write_36_6(MemoryStream msdata){
	}
	public static void write_36_10(MemoryStream msdata){
	}
}

public class Module_37 {
	public static void write_37_1(MemoryStream msdata){
	}
	public static void write_37_2(MemoryStream msdata, ushort id){
		proto_util.writeUShort(msdata, id);
	}
}

public class Module_38 {
	public static void write_38_1(MemoryStream msdata){
	}
	public static void write_38_2(MemoryStream msdata, uint trumpId){
		proto_util.writeUInt(msdata, trumpId);
	}
	/// <summary>
	/// write_38_3 and write_38_4 share the same byte-then-uint layout.
	/// </summary>
	public static void write_38_3(MemoryStream msdata, byte location, uint id){
		proto_util.writeUByte(msdata, location);
		proto_util.writeUInt(msdata, id);
	}
	public static void write_38_4(MemoryStream msdata, byte location, uint id){
		proto_util.writeUByte(msdata, location);
		proto_util.writeUInt(msdata, id);
	}
	/// <summary>
	/// write_38_5 and write_38_6 both write byte, uint, byte. Only the name of the last parameter
	/// differs.
	/// </summary>
	public static void write_38_5(MemoryStream msdata, byte location, uint id, byte index){
		proto_util.writeUByte(msdata, location);
		proto_util.writeUInt(msdata, id);
		proto_util.writeUByte(msdata, index);
	}
	public static void write_38_6(MemoryStream msdata, byte location, uint id, byte pos){
		proto_util.writeUByte(msdata, location);
		proto_util.writeUInt(msdata, id);
		proto_util.writeUByte(msdata, pos);
	}
	public static void write_38_9(MemoryStream msdata){
	}
	public static void write_38_10(MemoryStream msdata){
	}
	/// <summary>
	/// count is a ushort, so it is bounded by 65535, while goodsId is a full uint.
	/// </summary>
	public static void write_38_11(MemoryStream msdata, byte location, uint id, uint goodsId, ushort count){
		proto_util.writeUByte(msdata, location);
		proto_util.writeUInt(msdata, id);
		proto_util.writeUInt(msdata, goodsId);
		proto_util.writeUShort(msdata, count);
	}
	public static void write_38_12(MemoryStream msdata){
	}
	public static void write_38_14(MemoryStream msdata, byte type){
		proto_util.writeUByte(msdata, type);
	}
	public static void write_38_15(MemoryStream msdata){
	}
	/// <summary>
	/// This body is a bare PActiveTrump list, like write_36_3.
	/// </summary>
	public static void write_38_16(MemoryStream msdata, List<PCustomDataType.PActiveTrump> defendList){
		PCustomDataType.PActiveTrump.writeLoop(msdata, defendList);
	}
	public static void write_38_17(MemoryStream msdata, uint id){
		proto_util.writeUInt(msdata, id);
	}
	public static void write_38_18(MemoryStream msdata, uint petHp){
		proto_util.writeUInt(msdata, petHp);
	}
	public static void write_38_19(MemoryStream msdata, uint petId){
		proto_util.writeUInt(msdata, petId);
	}
	/// <summary>
	/// The byte type field is written before the list, so the reader has to consume one byte before
	/// it decodes the list.
	/// </summary>
	public static void write_38_20(MemoryStream msdata, byte type, List<PCustomDataType.PActiveTrump> arrayList){
		proto_util.writeUByte(msdata, type);
		PCustomDataType.PActiveTrump.writeLoop(msdata, arrayList);
	}
	public static void write_38_21(MemoryStream msdata, uint id, byte chatType){
		proto_util.writeUInt(msdata, id);
		proto_util.writeUByte(msdata, chatType);
	}
	/// <summary>
	/// roleId is written first as a ulong and id follows it as a uint.
	/// </summary>
	public static void write_38_22(MemoryStream msdata,ulong roleId, uint id){
		proto_util.writeULong(msdata, roleId);
		proto_util.writeUInt(msdata, id);
	}
}

public class Module_39 {
	public static void write_39_1(MemoryStream msdata){
	}
	/// <summary>
	/// medicineType is the only field, written as a single byte.
	/// </summary>
	public static void write_39_2(MemoryStream msdata, byte medicineType){
		proto_util.writeUByte(msdata, medicineType);
	}
}
}
