using System;

public static class mg_ps2
{
    // specify the data length of the packet with num
	public const int VIF_CMD_S_32 		= 0x60;	// Transfer 1 data to vif_r as a 32-bit value (33-bit in the case of signed data (flag specification))
	public const int VIF_CMD_S_16 		= 0x61;	// Transfer 1 data to vif_r as a 16-bit value (17-bit in the case of signed data (flag specification))
	public const int VIF_CMD_S_8 		= 0x62;	// Transfer 1 data to vif_r as an 8-bit value (9-bit in the case of signed data (flag specification))
	public const int VIF_CMD_V2_32 	= 0x64;	// Transfer 2 data to vif_r as 32-bit values (XY elements) (33-bit in the case of signed data (flag specification))
	public const int VIF_CMD_V2_16 	= 0x65;	// Transfer 2 data to vif_r as 16-bit values (XY elements) (17-bit in the case of signed data (flag specification))
	public const int VIF_CMD_V2_8 		= 0x66;	// Transfer 2 data to vif_r as 8-bit values (XY elements) (9-bit in the case of signed data (flag specification))
	public const int VIF_CMD_V3_32 	= 0x68;	// Transfer 3 data to vif_r as 32-bit values (XYZ elements) (33-bit in the case of signed data (flag specification))
	public const int VIF_CMD_V3_16 	= 0x69;	// Transfer 3 data to vif_r as 16-bit values (XYZ elements) (17-bit in the case of signed data (flag specification))
	public const int VIF_CMD_V3_8 		= 0x6a;	// Transfer 3 data to vif_r as 8-bit values (XYZ elements) (9-bit in the case of signed data (flag specification))
	public const int VIF_CMD_V4_32 	= 0x6c;	// Transfer 4 data to vif_r as 32-bit values (XYZW elements) (33-bit in the case of signed data (flag specification)
	public const int VIF_CMD_V4_16 	= 0x6d;	// Transfer 4 data to vif_r as 16-bit values (XYZW elements) (17-bit in the case of signed data (flag specification))
	public const int VIF_CMD_V4_8 		= 0x6e;	// Transfer 4 data to vif_r as 8-bit values (XYZW elements) (9-bit in the case of signed data (flag specification))

	// PACK
	//   CL = 1, WL = 1
	//   No mask
	//   Unsigned
	//   If the data length is greater than this, run the VU program and clear the buffer (approximately)
	//   - -
	//   When using this setting, be careful about the following
	//   - -
	//   WL = 1 does not work properly on current models.
	//   Also, PS2 Linux cannot accept settings with WL 1.
	//   --Supplement - -
	//   When clearing the buffer, the data in the line register is transferred to the flow,
	//   Wait for the response, and execute registering processing.
	//   As a result, some synchronization issues arise.
	//   The address specification may not be correct.  ---See the following for an example implementation
	//   - -> _GsSendMesh_STmdlPacket
	public const int VIF1_STCYCL_1_1 	= ((1 << 24) | (1 << 8) | 1);

	/// <summary>
	/// STCYCL with WL fixed at 1 and CL taken from the argument; for example 2 gives 0x01000102.
	/// </summary>
	public static UInt32 VIF1_STCYCL_1_CL(int _cl) { return (UInt32)( (1 << 24) | (1 << 8) | _cl ); }

	public const int VIF1_CMD_MARK 	= (0x07 << 24);	///< MARK command
	public const int VIF1_MSCNT 	= (0x17 << 24);	///< MSCNT command

	public const int VIF1_FLUSH 	= (0x11 << 24);	///< FLUSH command
	public const int VIF1_FLUSHE 	= (0x10 << 24);	///< FLUSHE command
	public const int VIF1_FLUSHA 	= (0x13 << 24);	///< FLUSHA command

	public const ulong VIF1_INTC_FLAG 	= 0x80000000UL;
	public const int VIF1_INTC_CMD_MASK 	= 0xF000;
	public const int VIF1_INTC_PRM_MASK 	= 0x0FFF;
	public const int VIF1_INTC_END 	= 0x0000;
	public const int VIF1_INTC_TEX 	= 0x1000;

	/// <summary>
	/// The low bits carry the microprogram address, with the command byte in the top bits.
	/// </summary>
	public static UInt32 VIF1_MSCAL(int _adr)	    { return (UInt32)( 0x14000000 | _adr );}

	public static UInt32 VIF1_SET_UNPACK( UInt32 vuaddr, UInt32 num, UInt32 cmd) {
        // Bits 0-15 are the VU address, bits 16-23 the count, and bits 24-31 the UNPACK command
        // ORed with the format, so num must fit in 8 bits.
        return (
                vuaddr
                | (num << 16) 
                | ((VIF_CMD_S_32 | cmd) << 24));
    }

    // Tell how much to DMA depending on the type of data to be accessed
    public static UInt32 VIF1_SET_UNPACKR( UInt32 vuaddr, UInt32 num, UInt32 cmd ) {
        // 0x8000 sets the flag bit in the address field; otherwise this matches VIF1_SET_UNPACK.
        return (vuaddr | 0x8000u 
            | (num << 16) | ((VIF_CMD_S_32 | cmd) << 24));
    }

    // Send the data you want to access as a single collection (& unpack)
    public static UInt32 VIF1_SET_UNPACKRU( UInt32 vuaddr, UInt32 num, UInt32 cmd) {
        // 0xC000 sets both upper address flag bits.
        return (vuaddr | 0xC000u | (num << 16) | ((VIF_CMD_S_32 | cmd) << 24));
    }

	/// macro that converts cache access to main memory space to non-cache access
    public static UInt32 UNCACHE_ACL_ADR(UInt32 _adr) { return ( _adr|0x30000000 ); }

    /// macro for conversion to 256MByte space cache address
    public static UInt32 CHCHE_ADR_MASK(UInt32 _adr) { return ( _adr&0x0FFFFFFF); }
    	
}
