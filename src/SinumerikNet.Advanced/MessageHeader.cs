/*
 * Extends the base message layout with two trailing bytes, an error class and then an error
 * detail. Both are read and written after the base fields, in that fixed order.
 */
using System.IO;

internal sealed class MessageHeader
   : DeviceSettings
{
   private ErrorClass _errorClass;
   private ErrorDetail _errorDetail;

   /// <summary>
   /// Fixes the base message kind to AckData for every instance.
   /// </summary>
   public MessageHeader()
      : base( MessageKind.AckData )
   {
   }

   public ErrorClass GetVersion() => this._errorClass;
   public void SetVersion( ErrorClass value ) => this._errorClass = value;
   public ErrorDetail GetFlags() => this._errorDetail;
   public void SetFlags( ErrorDetail value ) => this._errorDetail = value;

   public override void ReadFrom( Stream stream )
   {
      base.ReadFrom( stream );
      this.SetVersion( (ErrorClass) StreamExtensions2.ReadRequiredByte( stream ) );
      this.SetFlags( (ErrorDetail) StreamExtensions2.ReadRequiredByte( stream ) );
   }
   public override void WriteTo( Stream stream )
   {
      base.WriteTo( stream );
      stream.WriteByte( (byte) this.GetVersion() );
      stream.WriteByte( (byte) this.GetFlags() );
   }
   /// <summary>
   /// Stops at the first part it cannot get and returns false. Values already set before that point
   /// keep their new contents, so a false result can leave the header partly updated.
   /// </summary>
   public override bool TryReadFrom( Stream stream )
   {
      if( !base.TryReadFrom( stream ) )
         return false;
      if( StreamExtensions2.TryReadByte( stream, out byte errorClass ) )
         this.SetVersion( (ErrorClass) errorClass );
      else
         return false;
      if( StreamExtensions2.TryReadByte( stream, out byte errorDetail ) )
         this.SetFlags( (ErrorDetail) errorDetail );
      else
         return false;
      return true;
   }
}
