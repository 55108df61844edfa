/*
 * Defines two save-game records, an industry entry and a company entry, that turn themselves into
 * and out of protocol buffer binary form and support deep copy, merge, equality and hashing. Each
 * record keeps its values in private backing fields; WriteTo and CalculateSize walk them in
 * field-number order and skip any field still at its default, and MergeFrom(CodedInputStream)
 * reads them back by tag. A company holds a list of industries, and an industry may hold one
 * nested industry, so copying, comparing, sizing and merging all recurse through that tree. Tags
 * that are not recognised on read are kept and written back out unchanged.
 */
using System;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
namespace SaveDataPacket {
  /// <summary>
  ///行业数据
  /// </summary>
  public sealed class IndustryData : pb::IMessage<IndustryData> {
    /// <summary>
    /// Shared parser whose factory hands out empty IndustryData instances; parsing fills one of
    /// them through MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<IndustryData> _parser = new pb::MessageParser<IndustryData>(() => new IndustryData());
    /// <summary>
    /// Holds fields read from the wire whose tags this class does not know. It stays null until
    /// such a field arrives, and it is written, sized, compared and copied along with the known
    /// fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public IndustryData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public IndustryData(IndustryData other) : this() {
      typeid_ = other.typeid_;
      proudctid_ = other.proudctid_;
      lastplan_ = other.lastplan_;
      staffs_ = other.staffs_ != null ? other.staffs_.Clone() : null;
      startTime_ = other.startTime_ != null ? other.startTime_.Clone() : null;
      sun_ = other.sun_ != null ? other.sun_.Clone() : null;
      indutyType_ = other.indutyType_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<IndustryData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::Reflection.MessageDescriptor Descriptor {
      // Looks up this message's descriptor by position among the shared file descriptor's message
      // types, so index 12 must match where IndustryData sits in that list.
      get { return global::SaveDataPacket.ProtoDataReflection.Descriptor.MessageTypes[12]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public IndustryData Clone() {
      return new IndustryData(this);
    }

    /// <summary>Field number for the "typeid" field.</summary>
    public const int TypeidFieldNumber = 1;
    /// <summary>
    /// Defaults to the empty string rather than null, and the setter rejects null, so the Length
    /// checks elsewhere always have a string to test.
    /// </summary>
    private string typeid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Typeid {
      get { return typeid_; }
      set {
        typeid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "proudctid" field.</summary>
    public const int ProudctidFieldNumber = 2;
    private string proudctid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Proudctid {
      get { return proudctid_; }
      set {
        proudctid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "lastplan" field.</summary>
    public const int LastplanFieldNumber = 3;
    /// <summary>
    /// Zero counts as unset: a zero value is never written, and it never overwrites an existing
    /// value during a merge.
    /// </summary>
    private float lastplan_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public float Lastplan {
      get { return lastplan_; }
      set {
        lastplan_ = value;
      }
    }

    /// <summary>Field number for the "staffs" field.</summary>
    public const int StaffsFieldNumber = 4;
    /// <summary>
    /// Null when no staff record is attached; a null value is then skipped by WriteTo,
    /// CalculateSize and GetHashCode.
    /// </summary>
    private global::SaveDataPacket.StaffInfo staffs_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SaveDataPacket.StaffInfo Staffs {
      get { return staffs_; }
      set {
        staffs_ = value;
      }
    }

    /// <summary>Field number for the "StartTime" field.</summary>
    public const int StartTimeFieldNumber = 5;
    private global::SaveDataPacket.SaveTime startTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SaveDataPacket.SaveTime StartTime {
      get { return startTime_; }
      set {
        startTime_ = value;
      }
    }

    /// <summary>Field number for the "sun" field.</summary>
    public const int SunFieldNumber = 6;
    /// <summary>
    /// An IndustryData nested inside an IndustryData, so records can form a chain of any depth;
    /// null means there is no sub-industry.
    /// </summary>
    private global::SaveDataPacket.IndustryData sun_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SaveDataPacket.IndustryData Sun {
      get { return sun_; }
      set {
        sun_ = value;
      }
    }

    /// <summary>Field number for the "induty_type" field.</summary>
    public const int IndutyTypeFieldNumber = 7;
    /// <summary>
    /// Defaults to the enum's zero member. Case 56 casts the number it reads without checking it,
    /// so a value outside the known members is kept as a raw number.
    /// </summary>
    private global::SaveDataPacket.IndustryType indutyType_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SaveDataPacket.IndustryType IndutyType {
      get { return indutyType_; }
      set {
        indutyType_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as IndustryData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(IndustryData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares fields in declaration order and returns false at the first difference. Nested
      // messages use their own Equals, which recurses down the Sun chain.
      if (Typeid != other.Typeid) return false;
      if (Proudctid != other.Proudctid) return false;
      // Compares the float by its bit pattern, so a NaN equals itself here, while 0 and -0 count
      // as different.
      if (!pb::Collections.ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Lastplan, other.Lastplan)) return false;
      if (!object.Equals(Staffs, other.Staffs)) return false;
      if (!object.Equals(StartTime, other.StartTime)) return false;
      if (!object.Equals(Sun, other.Sun)) return false;
      if (IndutyType != other.IndutyType) return false;
      // Unknown fields must match as well, so two records that differ only in unrecognised tags
      // are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each field that is not at its default, so a record
      // with every field at its default hashes to 1.
      int hash = 1;
      if (Typeid.Length != 0) hash ^= Typeid.GetHashCode();
      if (Proudctid.Length != 0) hash ^= Proudctid.GetHashCode();
      if (Lastplan != 0F) hash ^= pb::Collections.ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Lastplan);
      if (staffs_ != null) hash ^= Staffs.GetHashCode();
      if (startTime_ != null) hash ^= StartTime.GetHashCode();
      if (sun_ != null) hash ^= Sun.GetHashCode();
      if (IndutyType != 0) hash ^= IndutyType.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Each field is preceded by a one-byte tag equal to the field number times 8 plus the wire
      // type. For example, 10 is field 1 length-delimited, 29 is field 3 as a fixed 32-bit value,
      // and 56 is field 7 as a varint. Fields at their default are skipped, so an all-default
      // record writes only its unknown fields.
      if (Typeid.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Typeid);
      }
      if (Proudctid.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Proudctid);
      }
      if (Lastplan != 0F) {
        output.WriteRawTag(29);
        output.WriteFloat(Lastplan);
      }
      if (staffs_ != null) {
        output.WriteRawTag(34);
        // Writes the nested message as tag, then length, then body; the length comes from the
        // child's CalculateSize.
        output.WriteMessage(Staffs);
      }
      if (startTime_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(StartTime);
      }
      if (sun_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(Sun);
      }
      if (IndutyType != 0) {
        output.WriteRawTag(56);
        output.WriteEnum((int) IndutyType);
      }
      // Unrecognised fields go last, in the form they were read, so data from a newer layout
      // survives a read-write round trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Must match WriteTo field for field, because its result becomes the length prefix when this
      // record is nested. Every tag here fits in one byte because all field numbers are below 16.
      int size = 0;
      if (Typeid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Typeid);
      }
      if (Proudctid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Proudctid);
      }
      if (Lastplan != 0F) {
        // A float always takes 4 bytes, so a Lastplan of 2.5 adds 1 + 4 = 5.
        size += 1 + 4;
      }
      if (staffs_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Staffs);
      }
      if (startTime_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StartTime);
      }
      if (sun_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Sun);
      }
      if (IndutyType != 0) {
        // An enum is sized as a varint of its number, so a value of 3 adds 1 + 1 = 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) IndutyType);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(IndustryData other) {
      if (other == null) {
        return;
      }
      if (other.Typeid.Length != 0) {
        Typeid = other.Typeid;
      }
      if (other.Proudctid.Length != 0) {
        Proudctid = other.Proudctid;
      }
      if (other.Lastplan != 0F) {
        Lastplan = other.Lastplan;
      }
      if (other.staffs_ != null) {
        if (staffs_ == null) {
          staffs_ = new global::SaveDataPacket.StaffInfo();
        }
        Staffs.MergeFrom(other.Staffs);
      }
      if (other.startTime_ != null) {
        if (startTime_ == null) {
          startTime_ = new global::SaveDataPacket.SaveTime();
        }
        StartTime.MergeFrom(other.StartTime);
      }
      if (other.sun_ != null) {
        if (sun_ == null) {
          // Merges the nested industry recursively, so a whole Sun chain is combined level by
          // level.
          sun_ = new global::SaveDataPacket.IndustryData();
        }
        Sun.MergeFrom(other.Sun);
      }
      if (other.IndutyType != 0) {
        IndutyType = other.IndutyType;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Reads tags until ReadTag returns 0, either at the end of the input or at the end of the
      // current nested message's length. If a scalar tag repeats, the last value wins; if a
      // message tag repeats, it merges into the instance already present.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed here is stored together with its data rather than dropped, so it
            // can be written back later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            Typeid = input.ReadString();
            break;
          }
          case 18: {
            Proudctid = input.ReadString();
            break;
          }
          case 29: {
            Lastplan = input.ReadFloat();
            break;
          }
          case 34: {
            // Reuses an existing nested message so that the input merges into it, the same as
            // MergeFrom(IndustryData) does.
            if (staffs_ == null) {
              staffs_ = new global::SaveDataPacket.StaffInfo();
            }
            input.ReadMessage(staffs_);
            break;
          }
          case 42: {
            if (startTime_ == null) {
              startTime_ = new global::SaveDataPacket.SaveTime();
            }
            input.ReadMessage(startTime_);
            break;
          }
          case 50: {
            if (sun_ == null) {
              sun_ = new global::SaveDataPacket.IndustryData();
            }
            input.ReadMessage(sun_);
            break;
          }
          case 56: {
            indutyType_ = (global::SaveDataPacket.IndustryType) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  ///公司
  /// </summary>
  public sealed class CompanyData : pb::IMessage<CompanyData> {
    /// <summary>
    /// Works the same way as in IndustryData: parsing starts from an empty CompanyData and fills it
    /// through MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<CompanyData> _parser = new pb::MessageParser<CompanyData>(() => new CompanyData());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CompanyData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CompanyData(CompanyData other) : this() {
      // The industry list always exists, so it is cloned without a null check, and its Clone
      // deep-copies each IndustryData element. The nested Time, Staffs and Manager are cloned when
      // present.
      industry_ = other.industry_.Clone();
      time_ = other.time_ != null ? other.time_.Clone() : null;
      typeid_ = other.typeid_;
      staffs_ = other.staffs_ != null ? other.staffs_.Clone() : null;
      money_ = other.money_;
      manager_ = other.manager_ != null ? other.manager_.Clone() : null;
      maxBuild_ = other.maxBuild_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<CompanyData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::Reflection.MessageDescriptor Descriptor {
      // Index 13 must match this message's position among the shared descriptor's message types.
      get { return global::SaveDataPacket.ProtoDataReflection.Descriptor.MessageTypes[13]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CompanyData Clone() {
      return new CompanyData(this);
    }

    /// <summary>Field number for the "industry" field.</summary>
    public const int IndustryFieldNumber = 1;
    /// <summary>
    /// Codec for the list elements. Tag 10 is field 1 length-delimited, and each IndustryData is
    /// written as its own tag, length and body, one per element.
    /// </summary>
    private static readonly pb::FieldCodec<global::SaveDataPacket.IndustryData> _repeated_industry_codec
        = pb::FieldCodec.ForMessage(10, global::SaveDataPacket.IndustryData.Parser);
    /// <summary>
    /// Readonly and created up front, so the list is never null. There is no setter, so callers
    /// change its contents through the Industry getter.
    /// </summary>
    private readonly pbc::RepeatedField<global::SaveDataPacket.IndustryData> industry_ = new pbc::RepeatedField<global::SaveDataPacket.IndustryData>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::SaveDataPacket.IndustryData> Industry {
      get { return industry_; }
    }

    /// <summary>Field number for the "time" field.</summary>
    public const int TimeFieldNumber = 2;
    private global::SaveDataPacket.SaveTime time_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SaveDataPacket.SaveTime Time {
      get { return time_; }
      set {
        time_ = value;
      }
    }

    /// <summary>Field number for the "typeid" field.</summary>
    public const int TypeidFieldNumber = 3;
    private string typeid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Typeid {
      get { return typeid_; }
      set {
        typeid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "staffs" field.</summary>
    public const int StaffsFieldNumber = 4;
    private global::SaveDataPacket.StaffInfo staffs_;
    /// <summary>
    ///员工
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SaveDataPacket.StaffInfo Staffs {
      get { return staffs_; }
      set {
        staffs_ = value;
      }
    }

    /// <summary>Field number for the "money" field.</summary>
    public const int MoneyFieldNumber = 5;
    /// <summary>
    /// Zero counts as unset, so a company with exactly 0 money writes no money field.
    /// </summary>
    private double money_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public double Money {
      get { return money_; }
      set {
        money_ = value;
      }
    }

    /// <summary>Field number for the "manager" field.</summary>
    public const int ManagerFieldNumber = 6;
    private global::SaveDataPacket.ManagerData manager_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SaveDataPacket.ManagerData Manager {
      get { return manager_; }
      set {
        manager_ = value;
      }
    }

    /// <summary>Field number for the "maxBuild" field.</summary>
    public const int MaxBuildFieldNumber = 7;
    /// <summary>
    /// Zero counts as unset. Negative values are accepted but cost more bytes on the wire, as shown
    /// in CalculateSize.
    /// </summary>
    private int maxBuild_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int MaxBuild {
      get { return maxBuild_; }
      set {
        maxBuild_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as CompanyData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(CompanyData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The lists are equal only if they have the same count and equal entries in the same order.
      if(!industry_.Equals(other.industry_)) return false;
      if (!object.Equals(Time, other.Time)) return false;
      if (Typeid != other.Typeid) return false;
      if (!object.Equals(Staffs, other.Staffs)) return false;
      if (!pb::Collections.ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Money, other.Money)) return false;
      if (!object.Equals(Manager, other.Manager)) return false;
      if (MaxBuild != other.MaxBuild) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // The list is always hashed, even when empty, unlike the optional fields, which are skipped
      // at their default.
      hash ^= industry_.GetHashCode();
      if (time_ != null) hash ^= Time.GetHashCode();
      if (Typeid.Length != 0) hash ^= Typeid.GetHashCode();
      if (staffs_ != null) hash ^= Staffs.GetHashCode();
      if (Money != 0D) hash ^= pb::Collections.ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Money);
      if (manager_ != null) hash ^= Manager.GetHashCode();
      if (MaxBuild != 0) hash ^= MaxBuild.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Writes the list first, one tag-10 entry per industry; an empty list writes nothing. After
      // it, 18 is field 2, 26 is field 3, 41 is field 5 as a fixed 64-bit value, and 56 is field 7
      // as a varint.
      industry_.WriteTo(output, _repeated_industry_codec);
      if (time_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(Time);
      }
      if (Typeid.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Typeid);
      }
      if (staffs_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(Staffs);
      }
      if (Money != 0D) {
        output.WriteRawTag(41);
        output.WriteDouble(Money);
      }
      if (manager_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(Manager);
      }
      if (MaxBuild != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(MaxBuild);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      // The codec adds up tag, length prefix and body for each element; with no industries this
      // adds 0.
      size += industry_.CalculateSize(_repeated_industry_codec);
      if (time_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Time);
      }
      if (Typeid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Typeid);
      }
      if (staffs_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Staffs);
      }
      if (Money != 0D) {
        // A double always takes 8 bytes after its one-byte tag, 9 in total.
        size += 1 + 8;
      }
      if (manager_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Manager);
      }
      if (MaxBuild != 0) {
        // An int32 varint takes 1 to 5 bytes for non-negative values, but a negative number is
        // sign-extended to 10 bytes. So a MaxBuild of 5 adds 2 bytes, while -1 adds 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(MaxBuild);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(CompanyData other) {
      if (other == null) {
        return;
      }
      // Appends rather than replaces: merging a company with 3 industries into one with 2 leaves
      // 5, and merging the same source twice duplicates its entries.
      industry_.Add(other.industry_);
      if (other.time_ != null) {
        if (time_ == null) {
          time_ = new global::SaveDataPacket.SaveTime();
        }
        Time.MergeFrom(other.Time);
      }
      if (other.Typeid.Length != 0) {
        Typeid = other.Typeid;
      }
      if (other.staffs_ != null) {
        if (staffs_ == null) {
          staffs_ = new global::SaveDataPacket.StaffInfo();
        }
        Staffs.MergeFrom(other.Staffs);
      }
      // As with the other scalars, zero money in other is treated as unset and cannot overwrite a
      // nonzero balance.
      if (other.Money != 0D) {
        Money = other.Money;
      }
      if (other.manager_ != null) {
        if (manager_ == null) {
          manager_ = new global::SaveDataPacket.ManagerData();
        }
        Manager.MergeFrom(other.Manager);
      }
      if (other.MaxBuild != 0) {
        MaxBuild = other.MaxBuild;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // Each tag-10 occurrence adds an IndustryData to the end of the list, so entries keep
            // their wire order.
            industry_.AddEntriesFrom(input, _repeated_industry_codec);
            break;
          }
          case 18: {
            if (time_ == null) {
              time_ = new global::SaveDataPacket.SaveTime();
            }
            input.ReadMessage(time_);
            break;
          }
          case 26: {
            Typeid = input.ReadString();
            break;
          }
          case 34: {
            if (staffs_ == null) {
              staffs_ = new global::SaveDataPacket.StaffInfo();
            }
            input.ReadMessage(staffs_);
            break;
          }
          // Tag 41 is field 5 with wire type 1, the fixed 8-byte form that WriteDouble produces.
          case 41: {
            Money = input.ReadDouble();
            break;
          }
          case 50: {
            if (manager_ == null) {
              manager_ = new global::SaveDataPacket.ManagerData();
            }
            input.ReadMessage(manager_);
            break;
          }
          case 56: {
            // Read as an int32, so a 10-byte negative varint comes back as the original negative
            // number.
            MaxBuild = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

}
