/*
 * The states of an auction lot, kept in the generated message's int State: a new lot is Prepare,
 * a lot the player left unsold is Fail, and a stopped session marks its lots Terminal.
 */
namespace SaveDataPacket {

  public sealed partial class AuctionitemData {
    public enum Type {
      Prepare = 0,
      OtherBid,
      Fail = 2,
      MyBid,
      Successful,
      Terminal = 5,
    }
  }

}
