/*
 * Holds two lists of CoomperatorItem entries, an int range and an optional SaveTime, and converts
 * them to and from the protobuf wire format. WriteTo and CalculateSize must agree field for field,
 * because the declared length of a nested message comes from CalculateSize.
 * MergeFrom(CodedInputStream) accepts tags in any order and keeps unrecognised ones in
 * _unknownFields, so they survive a read and write round trip. The static parser and codecs are
 * shared by every instance.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace SaveDataPacket {

  #region Messages
  public sealed class CoomperatorData : pb::IMessage<CoomperatorData> {

    /// <summary>
    /// Null until an unrecognised tag is read; once set, it takes part in equality, hashing, size
    /// and output.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<CoomperatorData> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is looked up by its position in the shared reflection data rather than by
      // name.
      get { return global::SaveDataPacket.ProtoDataReflection.Descriptor.MessageTypes[25]; }
    }
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public CoomperatorData() {
    }

    /// <summary>
    /// Deep copy: both lists and Time are cloned, so edits to the copy never reach the original,
    /// and a null Time stays null.
    /// </summary>
    public CoomperatorData(CoomperatorData other) : this() {
      coomperators_ = other.coomperators_.Clone();
      unCoomperators_ = other.unCoomperators_.Clone();
      nowRange_ = other.nowRange_;
      time_ = other.time_ != null ? other.time_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public CoomperatorData Clone() {
      return new CoomperatorData(this);
    }

    /// <summary>Field number for the "coomperators" field.</summary>
    public const int CoomperatorsFieldNumber = 1;
    /// <summary>
    /// The list is readonly and never null, and has no setter, so callers change its contents
    /// through the property instead of replacing it.
    /// </summary>
    private readonly pbc::RepeatedField<global::SaveDataPacket.CoomperatorItem> coomperators_ = new pbc::RepeatedField<global::SaveDataPacket.CoomperatorItem>();
    public pbc::RepeatedField<global::SaveDataPacket.CoomperatorItem> Coomperators {
      get { return coomperators_; }
    }

    /// <summary>Field number for the "unCoomperators" field.</summary>
    public const int UnCoomperatorsFieldNumber = 2;
    private readonly pbc::RepeatedField<global::SaveDataPacket.CoomperatorItem> unCoomperators_ = new pbc::RepeatedField<global::SaveDataPacket.CoomperatorItem>();
    public pbc::RepeatedField<global::SaveDataPacket.CoomperatorItem> UnCoomperators {
      get { return unCoomperators_; }
    }

    /// <summary>Field number for the "nowRange" field.</summary>
    public const int NowRangeFieldNumber = 3;
    /// <summary>
    /// Zero is the default and is never written, so a saved 0 and a range that was never set read
    /// back the same.
    /// </summary>
    private int nowRange_;
    public int NowRange {
      get { return nowRange_; }
      set {
        nowRange_ = value;
      }
    }

    /// <summary>Field number for the "time" field.</summary>
    public const int TimeFieldNumber = 4;
    /// <summary>
    /// Null means no time is stored, and the field is written only when it is set.
    /// </summary>
    private global::SaveDataPacket.SaveTime time_;
    public global::SaveDataPacket.SaveTime Time {
      get { return time_; }
      set {
        time_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as CoomperatorData);
    }

    public bool Equals(CoomperatorData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The lists are compared element by element in order, so the same items in a different order
      // count as unequal.
      if(!coomperators_.Equals(other.coomperators_)) return false;
      if(!unCoomperators_.Equals(other.unCoomperators_)) return false;
      if (NowRange != other.NowRange) return false;
      if (!object.Equals(Time, other.Time)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      hash ^= coomperators_.GetHashCode();
      hash ^= unCoomperators_.GetHashCode();
      // Skipping zero and null here matches the fields that WriteTo leaves out.
      if (NowRange != 0) hash ^= NowRange.GetHashCode();
      if (time_ != null) hash ^= Time.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      coomperators_.WriteTo(output, _repeated_coomperators_codec);
      unCoomperators_.WriteTo(output, _repeated_unCoomperators_codec);
      if (NowRange != 0) {
        // Tag 24 is field 3 shifted left by three with wire type 0 (varint), and 34 below is field
        // 4 with type 2 (length-delimited).
        output.WriteRawTag(24);
        output.WriteInt32(NowRange);
      }
      if (time_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(Time);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      size += coomperators_.CalculateSize(_repeated_coomperators_codec);
      size += unCoomperators_.CalculateSize(_repeated_unCoomperators_codec);
      if (NowRange != 0) {
        // The 1 is the single tag byte, so NowRange 5 costs 1+1 = 2 bytes, while a negative value
        // is sign-extended to 10 varint bytes and costs 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(NowRange);
      }
      if (time_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Time);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(CoomperatorData other) {
      if (other == null) {
        return;
      }
      // Lists are appended, not replaced, so merging the same data twice duplicates its entries.
      coomperators_.Add(other.coomperators_);
      unCoomperators_.Add(other.unCoomperators_);
      // A zero in other can never clear a range that is already set.
      if (other.NowRange != 0) {
        NowRange = other.NowRange;
      }
      if (other.time_ != null) {
        if (time_ == null) {
          time_ = new global::SaveDataPacket.SaveTime();
        }
        // Time is merged field by field into the existing instance instead of being replaced.
        Time.MergeFrom(other.Time);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          // Tags 10 and 18 are fields 1 and 2 with wire type 2, and each occurrence carries one
          // item, appended in stream order.
          case 10: {
            coomperators_.AddEntriesFrom(input, _repeated_coomperators_codec);
            break;
          }
          case 18: {
            unCoomperators_.AddEntriesFrom(input, _repeated_unCoomperators_codec);
            break;
          }
          case 24: {
            NowRange = input.ReadInt32();
            break;
          }
          case 34: {
            // The existing instance is reused, so repeated time fields merge into one.
            if (time_ == null) {
              time_ = new global::SaveDataPacket.SaveTime();
            }
            input.ReadMessage(time_);
            break;
          }
        }
      }
    }

    private static readonly pb::MessageParser<CoomperatorData> _parser = new pb::MessageParser<CoomperatorData>(() => new CoomperatorData());
    /// <summary>
    /// These tags must stay equal to the matching switch cases in MergeFrom.
    /// </summary>
    private static readonly pb::FieldCodec<global::SaveDataPacket.CoomperatorItem> _repeated_coomperators_codec
        = pb::FieldCodec.ForMessage(10, global::SaveDataPacket.CoomperatorItem.Parser);
    private static readonly pb::FieldCodec<global::SaveDataPacket.CoomperatorItem> _repeated_unCoomperators_codec
        = pb::FieldCodec.ForMessage(18, global::SaveDataPacket.CoomperatorItem.Parser);
  }

  #endregion
}

#endregion Designer generated code
