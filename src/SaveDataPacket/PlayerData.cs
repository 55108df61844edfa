/*
 * Holds one player's save state as a protocol-buffer message and converts it to and from the wire
 * format. Scalar fields (a string, two doubles, two ints) sit beside optional nested messages that
 * stay null until set or read, and repeated lists that always exist and are only appended to.
 * WriteTo emits fields in ascending field-number order. CalculateSize must count exactly the bytes
 * WriteTo writes, and MergeFrom(CodedInputStream) reads the fields back in any order, keeping
 * unrecognised tags so they survive a load-save round trip. Clone, Equals and GetHashCode all
 * treat default scalars and null messages as unset.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace SaveDataPacket {

  #region Messages
  /// <summary>
  /// Every member reads or writes the private fields directly, so a new field must be added to the
  /// copy constructor, Equals, GetHashCode, WriteTo, CalculateSize and both MergeFrom overloads, or
  /// it will be silently dropped on that path.
  /// </summary>
  public sealed class PlayerData : pb::IMessage<PlayerData> {
    /// <summary>
    /// The factory makes an empty PlayerData, and the library parser then fills it through
    /// MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<PlayerData> _parser = new pb::MessageParser<PlayerData>(() => new PlayerData());
    /// <summary>
    /// Holds tags that MergeFrom(CodedInputStream) did not recognise; it stays null until the first
    /// such tag appears, and WriteTo writes its contents back after all known fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<PlayerData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Takes entry 0 of the reflected file descriptor's message types, so index 0 must remain the
      // position of PlayerData there.
      get { return global::SaveDataPacket.ProtoDataReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PlayerData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PlayerData(PlayerData other) : this() {
      nowTick_ = other.nowTick_;
      nowFarme_ = other.nowFarme_;
      name_ = other.name_;
      flowMone_ = other.flowMone_;
      fixedMoney_ = other.fixedMoney_;
      nowTime_ = other.nowTime_ != null ? other.nowTime_.Clone() : null;
      warehouses_ = other.warehouses_.Clone();
      itemPrice_ = other.itemPrice_.Clone();
      stock_ = other.stock_.Clone();
      industry_ = other.industry_.Clone();
      satdata_ = other.satdata_ != null ? other.satdata_.Clone() : null;
      horseRace_ = other.horseRace_ != null ? other.horseRace_.Clone() : null;
      buildManage_ = other.buildManage_ != null ? other.buildManage_.Clone() : null;
      message_ = other.message_.Clone();
      auctionData_ = other.auctionData_ != null ? other.auctionData_.Clone() : null;
      collectData_ = other.collectData_.Clone();
      managers_ = other.managers_ != null ? other.managers_.Clone() : null;
      hospital_ = other.hospital_ != null ? other.hospital_.Clone() : null;
      setting_ = other.setting_ != null ? other.setting_.Clone() : null;
      unlockData_ = other.unlockData_ != null ? other.unlockData_.Clone() : null;
      coomperatorData_ = other.coomperatorData_ != null ? other.coomperatorData_.Clone() : null;
      robotRaceData_ = other.robotRaceData_ != null ? other.robotRaceData_.Clone() : null;
      awardData_ = other.awardData_ != null ? other.awardData_.Clone() : null;
      // Unknown fields are copied as well, so a clone serialises the same unrecognised data as its
      // source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Field 5 with wire type 2 (length-delimited) gives tag 5 &lt;&lt; 3 | 2 = 42, the byte the
    /// codec writes before each element and the case that MergeFrom(CodedInputStream) matches.
    /// </summary>
    public const int WarehousesFieldNumber = 5;
    private static readonly pb::FieldCodec<global::SaveDataPacket.Warehouse> _repeated_warehouses_codec
        = pb::FieldCodec.ForMessage(42, global::SaveDataPacket.Warehouse.Parser);
    /// <summary>
    /// The list is readonly and created eagerly, so Warehouses is never null, and an empty list
    /// writes nothing.
    /// </summary>
    private readonly pbc::RepeatedField<global::SaveDataPacket.Warehouse> warehouses_ = new pbc::RepeatedField<global::SaveDataPacket.Warehouse>();
    public pbc::RepeatedField<global::SaveDataPacket.Warehouse> Warehouses {
      get { return warehouses_; }
    }

    public const int ItemPriceFieldNumber = 6;
    /// <summary>
    /// Tag 50 = 6 &lt;&lt; 3 | 2; each price entry is a length-delimited message.
    /// </summary>
    private static readonly pb::FieldCodec<global::SaveDataPacket.ItemPrice> _repeated_itemPrice_codec
        = pb::FieldCodec.ForMessage(50, global::SaveDataPacket.ItemPrice.Parser);
    private readonly pbc::RepeatedField<global::SaveDataPacket.ItemPrice> itemPrice_ = new pbc::RepeatedField<global::SaveDataPacket.ItemPrice>();
    public pbc::RepeatedField<global::SaveDataPacket.ItemPrice> ItemPrice {
      get { return itemPrice_; }
    }

    public const int StockFieldNumber = 7;
    /// <summary>
    /// Tag 58 = 7 &lt;&lt; 3 | 2.
    /// </summary>
    private static readonly pb::FieldCodec<global::SaveDataPacket.StockData> _repeated_stock_codec
        = pb::FieldCodec.ForMessage(58, global::SaveDataPacket.StockData.Parser);
    private readonly pbc::RepeatedField<global::SaveDataPacket.StockData> stock_ = new pbc::RepeatedField<global::SaveDataPacket.StockData>();
    public pbc::RepeatedField<global::SaveDataPacket.StockData> Stock {
      get { return stock_; }
    }

    public const int IndustryFieldNumber = 8;
    /// <summary>
    /// Tag 66 = 8 &lt;&lt; 3 | 2.
    /// </summary>
    private static readonly pb::FieldCodec<global::SaveDataPacket.CompanyData> _repeated_industry_codec
        = pb::FieldCodec.ForMessage(66, global::SaveDataPacket.CompanyData.Parser);
    private readonly pbc::RepeatedField<global::SaveDataPacket.CompanyData> industry_ = new pbc::RepeatedField<global::SaveDataPacket.CompanyData>();
    public pbc::RepeatedField<global::SaveDataPacket.CompanyData> Industry {
      get { return industry_; }
    }

    public const int SatdataFieldNumber = 9;
    /// <summary>
    /// An optional nested message: null means absent, so nothing is written, and the getter returns
    /// null rather than an empty instance. Callers must check for null or assign an instance before
    /// reading its fields.
    /// </summary>
    private global::SaveDataPacket.SATData satdata_;
    public global::SaveDataPacket.SATData Satdata {
      get { return satdata_; }
      set {
        satdata_ = value;
      }
    }

    public const int HorseRaceFieldNumber = 10;
    /// <summary>
    /// Field 10 encodes as tag 82 = 10 &lt;&lt; 3 | 2; it is null until assigned or read from
    /// input.
    /// </summary>
    private global::SaveDataPacket.HorseRaceData horseRace_;
    public global::SaveDataPacket.HorseRaceData HorseRace {
      get { return horseRace_; }
      set {
        horseRace_ = value;
      }
    }

    public const int BuildManageFieldNumber = 11;
    private global::SaveDataPacket.BuildManageData buildManage_;
    public global::SaveDataPacket.BuildManageData BuildManage {
      get { return buildManage_; }
      set {
        buildManage_ = value;
      }
    }

    public const int MessageFieldNumber = 12;
    /// <summary>
    /// Tag 98 = 12 &lt;&lt; 3 | 2.
    /// </summary>
    private static readonly pb::FieldCodec<global::SaveDataPacket.MessageData> _repeated_message_codec
        = pb::FieldCodec.ForMessage(98, global::SaveDataPacket.MessageData.Parser);
    private readonly pbc::RepeatedField<global::SaveDataPacket.MessageData> message_ = new pbc::RepeatedField<global::SaveDataPacket.MessageData>();
    public pbc::RepeatedField<global::SaveDataPacket.MessageData> Message {
      get { return message_; }
    }

    public const int AuctionDataFieldNumber = 13;
    private global::SaveDataPacket.AuctionData auctionData_;
    public global::SaveDataPacket.AuctionData AuctionData {
      get { return auctionData_; }
      set {
        auctionData_ = value;
      }
    }

    public const int CollectDataFieldNumber = 14;
    /// <summary>
    /// Uses the same element type as Warehouses but field 14, tag 114 = 14 &lt;&lt; 3 | 2, so the
    /// two lists never mix on the wire.
    /// </summary>
    private static readonly pb::FieldCodec<global::SaveDataPacket.Warehouse> _repeated_collectData_codec
        = pb::FieldCodec.ForMessage(114, global::SaveDataPacket.Warehouse.Parser);
    private readonly pbc::RepeatedField<global::SaveDataPacket.Warehouse> collectData_ = new pbc::RepeatedField<global::SaveDataPacket.Warehouse>();
    public pbc::RepeatedField<global::SaveDataPacket.Warehouse> CollectData {
      get { return collectData_; }
    }

    public const int ManagersFieldNumber = 15;
    /// <summary>
    /// Field 15 is the last one whose tag fits in one byte: 15 &lt;&lt; 3 | 2 = 122.
    /// </summary>
    private global::SaveDataPacket.ManagerManageData managers_;
    public global::SaveDataPacket.ManagerManageData Managers {
      get { return managers_; }
      set {
        managers_ = value;
      }
    }

    public const int HospitalFieldNumber = 16;
    /// <summary>
    /// From field 16 on, the tag exceeds 127 and its varint takes two bytes: 16 &lt;&lt; 3 | 2 =
    /// 130 is written as the bytes 130, 1. For this reason WriteTo and CalculateSize use two-byte
    /// tags for this field and all later ones.
    /// </summary>
    private global::SaveDataPacket.HospitalData hospital_;
    public global::SaveDataPacket.HospitalData Hospital {
      get { return hospital_; }
      set {
        hospital_ = value;
      }
    }

    public const int SettingFieldNumber = 17;
    private global::SaveDataPacket.PlaySetting setting_;
    public global::SaveDataPacket.PlaySetting Setting {
      get { return setting_; }
      set {
        setting_ = value;
      }
    }

    public const int UnlockDataFieldNumber = 18;
    private global::SaveDataPacket.UnLockData unlockData_;
    public global::SaveDataPacket.UnLockData UnlockData {
      get { return unlockData_; }
      set {
        unlockData_ = value;
      }
    }

    public const int NowTickFieldNumber = 19;
    /// <summary>
    /// A plain int32 with no presence tracking: zero is the default, is never written, and an
    /// absent field reads back as zero.
    /// </summary>
    private int nowTick_;
    public int NowTick {
      get { return nowTick_; }
      set {
        nowTick_ = value;
      }
    }

    public const int NowFarmeFieldNumber = 20;
    private int nowFarme_;
    public int NowFarme {
      get { return nowFarme_; }
      set {
        nowFarme_ = value;
      }
    }

    public const int CoomperatorDataFieldNumber = 21;
    /// <summary>
    /// Field 21, tag 170 = 21 &lt;&lt; 3 | 2, written as two bytes.
    /// </summary>
    private global::SaveDataPacket.CoomperatorData coomperatorData_;
    public global::SaveDataPacket.CoomperatorData CoomperatorData {
      get { return coomperatorData_; }
      set {
        coomperatorData_ = value;
      }
    }

    public const int RobotRaceDataFieldNumber = 22;
    private global::SaveDataPacket.RobotRaceData robotRaceData_;
    public global::SaveDataPacket.RobotRaceData RobotRaceData {
      get { return robotRaceData_; }
      set {
        robotRaceData_ = value;
      }
    }

    public const int AwardDataFieldNumber = 23;
    /// <summary>
    /// Field 23, tag 186 = 23 &lt;&lt; 3 | 2, the highest field number in this message.
    /// </summary>
    private global::SaveDataPacket.AwardData awardData_;
    public global::SaveDataPacket.AwardData AwardData {
      get { return awardData_; }
      set {
        awardData_ = value;
      }
    }

    public const int NameFieldNumber = 1;
    /// <summary>
    /// Starts as "" rather than null; the setter throws on null through CheckNotNull, so clearing
    /// the name means assigning "".
    /// </summary>
    private string name_ = "";
    public string Name {
      get { return name_; }
      set {
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int FlowMoneFieldNumber = 2;
    /// <summary>
    /// Written as a fixed 8-byte double with wire type 1, giving tag 2 &lt;&lt; 3 | 1 = 17.
    /// </summary>
    private double flowMone_;
    public double FlowMone {
      get { return flowMone_; }
      set {
        flowMone_ = value;
      }
    }

    public const int FixedMoneyFieldNumber = 3;
    /// <summary>
    /// Tag 25 = 3 &lt;&lt; 3 | 1, also a fixed 8-byte double.
    /// </summary>
    private double fixedMoney_;
    public double FixedMoney {
      get { return fixedMoney_; }
      set {
        fixedMoney_ = value;
      }
    }

    public const int NowTimeFieldNumber = 4;
    /// <summary>
    /// Field 4 is a nested message (tag 34); null means no time has been stored.
    /// </summary>
    private global::SaveDataPacket.SaveTime nowTime_;
    public global::SaveDataPacket.SaveTime NowTime {
      get { return nowTime_; }
      set {
        nowTime_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PlayerData Clone() {
      // Delegates to the copy constructor, so the clone gets the same deep-copy rules.
      return new PlayerData(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // Any object that is not a PlayerData, including null, becomes null through the as cast and
      // so compares unequal.
      return Equals(other as PlayerData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(PlayerData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Scalars are compared first as cheap early exits. Nested messages go through object.Equals,
      // which treats two nulls as equal and treats null against an instance as unequal.
      if (NowTick != other.NowTick) return false;
      if (NowFarme != other.NowFarme) return false;
      if (Name != other.Name) return false;
      // Bitwise comparison makes a NaN equal to an identical NaN and keeps 0.0 and -0.0 distinct,
      // unlike the == operator.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(FlowMone, other.FlowMone)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(FixedMoney, other.FixedMoney)) return false;
      if (!object.Equals(NowTime, other.NowTime)) return false;
      // Repeated lists compare element by element in order, so the same entries in a different
      // order count as unequal.
      if(!warehouses_.Equals(other.warehouses_)) return false;
      if(!itemPrice_.Equals(other.itemPrice_)) return false;
      if(!stock_.Equals(other.stock_)) return false;
      if(!industry_.Equals(other.industry_)) return false;
      if (!object.Equals(Satdata, other.Satdata)) return false;
      if (!object.Equals(HorseRace, other.HorseRace)) return false;
      if (!object.Equals(BuildManage, other.BuildManage)) return false;
      if(!message_.Equals(other.message_)) return false;
      if (!object.Equals(AuctionData, other.AuctionData)) return false;
      if(!collectData_.Equals(other.collectData_)) return false;
      if (!object.Equals(Managers, other.Managers)) return false;
      if (!object.Equals(Hospital, other.Hospital)) return false;
      if (!object.Equals(Setting, other.Setting)) return false;
      if (!object.Equals(UnlockData, other.UnlockData)) return false;
      if (!object.Equals(CoomperatorData, other.CoomperatorData)) return false;
      if (!object.Equals(RobotRaceData, other.RobotRaceData)) return false;
      if (!object.Equals(AwardData, other.AwardData)) return false;
      // Unknown fields take part as well, so two records that differ only in unrecognised data are
      // unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Hashes are combined by XOR starting from 1. Default scalars are skipped, so an unset
      // scalar and an explicit default give the same hash, which matches Equals.
      int hash = 1;
      if (NowTick != 0) hash ^= NowTick.GetHashCode();
      if (NowFarme != 0) hash ^= NowFarme.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (FlowMone != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(FlowMone);
      if (FixedMoney != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(FixedMoney);
      if (nowTime_ != null) hash ^= NowTime.GetHashCode();
      // Lists are always hashed, because an empty list is a valid value rather than an absent one.
      hash ^= warehouses_.GetHashCode();
      hash ^= itemPrice_.GetHashCode();
      hash ^= stock_.GetHashCode();
      hash ^= industry_.GetHashCode();
      if (satdata_ != null) hash ^= Satdata.GetHashCode();
      if (horseRace_ != null) hash ^= HorseRace.GetHashCode();
      if (buildManage_ != null) hash ^= BuildManage.GetHashCode();
      hash ^= message_.GetHashCode();
      if (auctionData_ != null) hash ^= AuctionData.GetHashCode();
      hash ^= collectData_.GetHashCode();
      if (managers_ != null) hash ^= Managers.GetHashCode();
      if (hospital_ != null) hash ^= Hospital.GetHashCode();
      if (setting_ != null) hash ^= Setting.GetHashCode();
      if (unlockData_ != null) hash ^= UnlockData.GetHashCode();
      if (coomperatorData_ != null) hash ^= CoomperatorData.GetHashCode();
      if (robotRaceData_ != null) hash ^= RobotRaceData.GetHashCode();
      if (awardData_ != null) hash ^= AwardData.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Produces the library's JSON diagnostic form, which is meant for logs rather than for
      // saving.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Name.Length != 0) {
        // Tag 10 = 1 << 3 | 2, followed by the length-prefixed UTF-8 string.
        output.WriteRawTag(10);
        output.WriteString(Name);
      }
      // A -0.0 compares equal to 0D, so it is skipped here and reads back as 0.
      if (FlowMone != 0D) {
        output.WriteRawTag(17);
        output.WriteDouble(FlowMone);
      }
      if (FixedMoney != 0D) {
        output.WriteRawTag(25);
        output.WriteDouble(FixedMoney);
      }
      if (nowTime_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(NowTime);
      }
      // Each element is written as tag 42 plus a length-prefixed message; an empty list writes
      // nothing.
      warehouses_.WriteTo(output, _repeated_warehouses_codec);
      itemPrice_.WriteTo(output, _repeated_itemPrice_codec);
      stock_.WriteTo(output, _repeated_stock_codec);
      industry_.WriteTo(output, _repeated_industry_codec);
      if (satdata_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(Satdata);
      }
      if (horseRace_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(HorseRace);
      }
      if (buildManage_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(BuildManage);
      }
      message_.WriteTo(output, _repeated_message_codec);
      if (auctionData_ != null) {
        output.WriteRawTag(106);
        output.WriteMessage(AuctionData);
      }
      collectData_.WriteTo(output, _repeated_collectData_codec);
      if (managers_ != null) {
        output.WriteRawTag(122);
        output.WriteMessage(Managers);
      }
      if (hospital_ != null) {
        // Two-byte varint for tag 130: 130 & 0x7F = 2 with the high bit set gives the byte 130,
        // and 130 >> 7 = 1 gives the byte 1.
        output.WriteRawTag(130, 1);
        output.WriteMessage(Hospital);
      }
      if (setting_ != null) {
        output.WriteRawTag(138, 1);
        output.WriteMessage(Setting);
      }
      if (unlockData_ != null) {
        output.WriteRawTag(146, 1);
        output.WriteMessage(UnlockData);
      }
      if (NowTick != 0) {
        // Tag 152 = 19 << 3 | 0, a varint int32; a negative value takes ten bytes on the wire.
        output.WriteRawTag(152, 1);
        output.WriteInt32(NowTick);
      }
      if (NowFarme != 0) {
        output.WriteRawTag(160, 1);
        output.WriteInt32(NowFarme);
      }
      if (coomperatorData_ != null) {
        output.WriteRawTag(170, 1);
        output.WriteMessage(CoomperatorData);
      }
      if (robotRaceData_ != null) {
        output.WriteRawTag(178, 1);
        output.WriteMessage(RobotRaceData);
      }
      if (awardData_ != null) {
        output.WriteRawTag(186, 1);
        output.WriteMessage(AwardData);
      }
      // Unrecognised fields are written last, after all known ones.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (NowTick != 0) {
        // Two tag bytes for field 19 plus the varint length of the value; for example, NowTick =
        // 300 takes 2 + 2 = 4 bytes.
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(NowTick);
      }
      if (NowFarme != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(NowFarme);
      }
      if (Name.Length != 0) {
        // One tag byte, plus the length prefix, plus the UTF-8 bytes: the name "abc" gives 1 + 1 +
        // 3 = 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (FlowMone != 0D) {
        // One tag byte plus a fixed 8-byte double, whatever the value.
        size += 1 + 8;
      }
      if (FixedMoney != 0D) {
        size += 1 + 8;
      }
      if (nowTime_ != null) {
        // ComputeMessageSize counts the nested message's length prefix as well as its body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(NowTime);
      }
      // Includes each element's tag byte and length prefix; an empty list adds 0.
      size += warehouses_.CalculateSize(_repeated_warehouses_codec);
      size += itemPrice_.CalculateSize(_repeated_itemPrice_codec);
      size += stock_.CalculateSize(_repeated_stock_codec);
      size += industry_.CalculateSize(_repeated_industry_codec);
      if (satdata_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Satdata);
      }
      if (horseRace_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HorseRace);
      }
      if (buildManage_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BuildManage);
      }
      size += message_.CalculateSize(_repeated_message_codec);
      if (auctionData_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AuctionData);
      }
      size += collectData_.CalculateSize(_repeated_collectData_codec);
      if (managers_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Managers);
      }
      if (hospital_ != null) {
        // Two tag bytes, because field 16 and above need a two-byte tag.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Hospital);
      }
      if (setting_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Setting);
      }
      if (unlockData_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(UnlockData);
      }
      if (coomperatorData_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(CoomperatorData);
      }
      if (robotRaceData_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(RobotRaceData);
      }
      if (awardData_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(AwardData);
      }
      if (_unknownFields != null) {
        // Unknown fields are counted with their own stored tags.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(PlayerData other) {
      if (other == null) {
        return;
      }
      // Scalars are copied only when non-default, so a merge can never reset a value back to 0 or
      // to an empty name.
      if (other.NowTick != 0) {
        NowTick = other.NowTick;
      }
      if (other.NowFarme != 0) {
        NowFarme = other.NowFarme;
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.FlowMone != 0D) {
        FlowMone = other.FlowMone;
      }
      if (other.FixedMoney != 0D) {
        FixedMoney = other.FixedMoney;
      }
      if (other.nowTime_ != null) {
        // An empty target is created first so that MergeFrom has an instance to fill, instead of
        // this record taking other's NowTime reference.
        if (nowTime_ == null) {
          nowTime_ = new global::SaveDataPacket.SaveTime();
        }
        NowTime.MergeFrom(other.NowTime);
      }
      // Appends other's entries after the existing ones; nothing is replaced or de-duplicated.
      warehouses_.Add(other.warehouses_);
      itemPrice_.Add(other.itemPrice_);
      stock_.Add(other.stock_);
      industry_.Add(other.industry_);
      if (other.satdata_ != null) {
        if (satdata_ == null) {
          satdata_ = new global::SaveDataPacket.SATData();
        }
        Satdata.MergeFrom(other.Satdata);
      }
      if (other.horseRace_ != null) {
        if (horseRace_ == null) {
          horseRace_ = new global::SaveDataPacket.HorseRaceData();
        }
        HorseRace.MergeFrom(other.HorseRace);
      }
      if (other.buildManage_ != null) {
        if (buildManage_ == null) {
          buildManage_ = new global::SaveDataPacket.BuildManageData();
        }
        BuildManage.MergeFrom(other.BuildManage);
      }
      message_.Add(other.message_);
      if (other.auctionData_ != null) {
        if (auctionData_ == null) {
          auctionData_ = new global::SaveDataPacket.AuctionData();
        }
        AuctionData.MergeFrom(other.AuctionData);
      }
      collectData_.Add(other.collectData_);
      if (other.managers_ != null) {
        if (managers_ == null) {
          managers_ = new global::SaveDataPacket.ManagerManageData();
        }
        Managers.MergeFrom(other.Managers);
      }
      if (other.hospital_ != null) {
        if (hospital_ == null) {
          hospital_ = new global::SaveDataPacket.HospitalData();
        }
        Hospital.MergeFrom(other.Hospital);
      }
      if (other.setting_ != null) {
        if (setting_ == null) {
          setting_ = new global::SaveDataPacket.PlaySetting();
        }
        Setting.MergeFrom(other.Setting);
      }
      if (other.unlockData_ != null) {
        if (unlockData_ == null) {
          unlockData_ = new global::SaveDataPacket.UnLockData();
        }
        UnlockData.MergeFrom(other.UnlockData);
      }
      if (other.coomperatorData_ != null) {
        if (coomperatorData_ == null) {
          coomperatorData_ = new global::SaveDataPacket.CoomperatorData();
        }
        CoomperatorData.MergeFrom(other.CoomperatorData);
      }
      if (other.robotRaceData_ != null) {
        if (robotRaceData_ == null) {
          robotRaceData_ = new global::SaveDataPacket.RobotRaceData();
        }
        RobotRaceData.MergeFrom(other.RobotRaceData);
      }
      if (other.awardData_ != null) {
        if (awardData_ == null) {
          awardData_ = new global::SaveDataPacket.AwardData();
        }
        AwardData.MergeFrom(other.AwardData);
      }
      // Unknown fields from both records are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          default:
            // Unrecognised tags, including a known field number sent with a different wire type,
            // are kept in _unknownFields instead of causing a failure.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            Name = input.ReadString();
            break;
          }
          case 17: {
            FlowMone = input.ReadDouble();
            break;
          }
          case 25: {
            FixedMoney = input.ReadDouble();
            break;
          }
          case 34: {
            // An existing instance is reused, so repeated occurrences of field 4 merge into it
            // rather than replacing it.
            if (nowTime_ == null) {
              nowTime_ = new global::SaveDataPacket.SaveTime();
            }
            input.ReadMessage(nowTime_);
            break;
          }
          case 42: {
            // Reads one length-prefixed element for each tag 42 and appends it to the list.
            warehouses_.AddEntriesFrom(input, _repeated_warehouses_codec);
            break;
          }
          case 50: {
            itemPrice_.AddEntriesFrom(input, _repeated_itemPrice_codec);
            break;
          }
          case 58: {
            stock_.AddEntriesFrom(input, _repeated_stock_codec);
            break;
          }
          case 66: {
            industry_.AddEntriesFrom(input, _repeated_industry_codec);
            break;
          }
          case 74: {
            if (satdata_ == null) {
              satdata_ = new global::SaveDataPacket.SATData();
            }
            input.ReadMessage(satdata_);
            break;
          }
          case 82: {
            if (horseRace_ == null) {
              horseRace_ = new global::SaveDataPacket.HorseRaceData();
            }
            input.ReadMessage(horseRace_);
            break;
          }
          case 90: {
            if (buildManage_ == null) {
              buildManage_ = new global::SaveDataPacket.BuildManageData();
            }
            input.ReadMessage(buildManage_);
            break;
          }
          case 98: {
            message_.AddEntriesFrom(input, _repeated_message_codec);
            break;
          }
          case 106: {
            if (auctionData_ == null) {
              auctionData_ = new global::SaveDataPacket.AuctionData();
            }
            input.ReadMessage(auctionData_);
            break;
          }
          case 114: {
            collectData_.AddEntriesFrom(input, _repeated_collectData_codec);
            break;
          }
          case 122: {
            if (managers_ == null) {
              managers_ = new global::SaveDataPacket.ManagerManageData();
            }
            input.ReadMessage(managers_);
            break;
          }
          // ReadTag returns the fully decoded value, so the two-byte tag 130, 1 arrives here as
          // 130.
          case 130: {
            if (hospital_ == null) {
              hospital_ = new global::SaveDataPacket.HospitalData();
            }
            input.ReadMessage(hospital_);
            break;
          }
          case 138: {
            if (setting_ == null) {
              setting_ = new global::SaveDataPacket.PlaySetting();
            }
            input.ReadMessage(setting_);
            break;
          }
          case 146: {
            if (unlockData_ == null) {
              unlockData_ = new global::SaveDataPacket.UnLockData();
            }
            input.ReadMessage(unlockData_);
            break;
          }
          case 152: {
            // Tag 152 = 19 << 3 | 0, read as a varint.
            NowTick = input.ReadInt32();
            break;
          }
          case 160: {
            // Tag 160 = 20 << 3 | 0, read as a varint.
            NowFarme = input.ReadInt32();
            break;
          }
          case 170: {
            if (coomperatorData_ == null) {
              coomperatorData_ = new global::SaveDataPacket.CoomperatorData();
            }
            input.ReadMessage(coomperatorData_);
            break;
          }
          case 178: {
            if (robotRaceData_ == null) {
              robotRaceData_ = new global::SaveDataPacket.RobotRaceData();
            }
            input.ReadMessage(robotRaceData_);
            break;
          }
          case 186: {
            // Tag 186 is the last known case; any higher field number goes to the default branch.
            if (awardData_ == null) {
              awardData_ = new global::SaveDataPacket.AwardData();
            }
            input.ReadMessage(awardData_);
            break;
          }
        }
      }
    }

  }
  #endregion
}
#endregion Designer generated code
