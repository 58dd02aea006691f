/*
 * Shows N5103A and SFP module details as read-only text properties in a property bag built on the
 * N5101A one. The constructor gets the system's HgController and, unless only the connection is
 * shown, creates the SFP1 and SFP2 property specs; AddHwSystemProperties adds the N5103A specs.
 * UpdateSfpDetails fills the cached strings from real hardware: it reads the CPRI info once, then
 * for each module selects bytes by address, reads them and decodes them through the helper
 * methods. GetHwSystemPropertyValue then finds a property's spec by comparing it with each stored
 * spec and returns the matching cached string, with NA as the fallback and the result in
 * simulation.
 */
using System;
using System.ComponentModel;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5103.Hardware;  

namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
	public class N5101A_N5103A_HwSystem_PropertyBag : N5101A_HwSystem_PropertyBag
	{
		/// <summary>
		/// Text used wherever no value can be given: the starting value in
		/// GetHwSystemPropertyValue, every field of an absent module, and a bit-flag field with no
		/// tested flag set.
		/// </summary>
		public const string NA = "N/A";
		#region Private Data Members
		/// <summary>
		/// Filled together by one GetCpriInfo call in UpdateSfpDetails; serial and FPGA back the
		/// matching N5103A properties. They stay null until the first update on real hardware.
		/// </summary>
		private string _n5103Name;
		private string _n5103Serial;
		private string _n5103Fpga;
		/// <summary>
		/// Cached decoded text for each SFP field, one per module. Only UpdateSfpDetails and the
		/// decode helpers it calls write them, and only GetHwSystemPropertyValue reads them. They
		/// stay null until UpdateSfpDetails runs against an HgRealHw controller.
		/// </summary>
		private string _sfp1Identifier;
		private string _sfp2Identifier;
		private string _sfp1ExtIdentifier;
		private string _sfp2ExtIdentifier;
		private string _sfp1Connector;
		private string _sfp2Connector;
		private string _sfp1TransceiverSonet;
		private string _sfp2TransceiverSonet;
		private string _sfp1TransceiverFCLinkLength;
		private string _sfp2TransceiverFCLinkLength;
		private string _sfp1TransceiverFCTech;
		private string _sfp2TransceiverFCTech;
		private string _sfp1TransceiverFCMedia;
		private string _sfp2TransceiverFCMedia;
		private string _sfp1TransceiverFCSpeed;
		private string _sfp2TransceiverFCSpeed;
		private string _sfp1Encoding;
		private string _sfp2Encoding;
		private string _sfp1NominalBitRate;
		private string _sfp2NominalBitRate;
		private string _sfp1VendorName;
		private string _sfp2VendorName;

		/// <summary>
		/// Specs that GetHwSystemPropertyValue compares with the requested property to pick a
		/// value. The first three are made in AddHwSystemProperties and the SFP ones in
		/// AddSfpProperties. When connection-only display is on they are not created and stay null,
		/// so they match no property.
		/// </summary>
		private PropertySpec _descriptionSpec = null;
		private PropertySpec _serialSpec = null;
		private PropertySpec _fpgaSpec = null;
		private PropertySpec _sfp1IdentifierSpec;
		private PropertySpec _sfp2IdentifierSpec;
		private PropertySpec _sfp1ExtIdentifierSpec;
		private PropertySpec _sfp2ExtIdentifierSpec;
		private PropertySpec _sfp1ConnectorSpec;
		private PropertySpec _sfp2ConnectorSpec;
		private PropertySpec _sfp1TransceiverSonetSpec;
		private PropertySpec _sfp2TransceiverSonetSpec;
		private PropertySpec _sfp1TransceiverFCLinkLengthSpec;
		private PropertySpec _sfp2TransceiverFCLinkLengthSpec;
		private PropertySpec _sfp1TransceiverFCTechSpec;
		private PropertySpec _sfp2TransceiverFCTechSpec;
		private PropertySpec _sfp1TransceiverFCMediaSpec;
		private PropertySpec _sfp2TransceiverFCMediaSpec;
		private PropertySpec _sfp1TransceiverFCSpeedSpec;
		private PropertySpec _sfp2TransceiverFCSpeedSpec;
		private PropertySpec _sfp1EncodingSpec;
		private PropertySpec _sfp2EncodingSpec;
		private PropertySpec _sfp1NominalBitRateSpec;
		private PropertySpec _sfp2NominalBitRateSpec;
		private PropertySpec _sfp1VendorNameSpec;
		private PropertySpec _sfp2VendorNameSpec;
		#endregion // Private Data Members

        /// <summary>
        /// Set after the first successful CPRI read, so later UpdateSfpDetails calls skip
        /// GetCpriInfo and reuse the cached serial and FPGA strings.
        /// </summary>
        private bool _hasReadCpri = false;
        /// <summary>
        /// Source of all CPRI and SFP reads. Only an HgRealHw instance is read from; any other
        /// controller leaves the cached strings as they are.
        /// </summary>
        private HgController _hgController = null;

        /// <summary>
        /// The base constructor runs first, then the controller is taken from the system and, for
        /// the full view, the SFP specs are added. No hardware is read here, so the SFP fields are
        /// still null when their specs are created.
        /// </summary>
        public N5101A_N5103A_HwSystem_PropertyBag( N5101A_N5103A_HwSystem hwSystem, bool showConnectionOnly ) : base( hwSystem, showConnectionOnly ) 
        {
            _hgController = hwSystem.GetHgController();
            if ( !showConnectionOnly )
            {
                AddSfpProperties();
            }
        }

        /// <summary>
        /// Refreshes the cached N5103A and SFP strings from hardware. Nothing happens unless the
        /// controller is HgRealHw, so on any other controller the fields keep their previous
        /// values, or null if never set. Each module is handled on its own: a present module is
        /// read byte by byte, and an absent one gets NA in all eleven of its fields.
        /// </summary>
        public void UpdateSfpDetails()
        {
            if ( _hgController is HgRealHw )
            {
                // CPRI name, serial and FPGA are read only on the first call that reaches this
                // point. After that _hasReadCpri stays true, so later changes to those values are
                // not picked up by this object.
                if ( !_hasReadCpri )
                {
                    // GetCpriInfo fills the three fields through out parameters. The flag is set
                    // only after the call returns, so if the call throws, the read is tried again
                    // on the next update.
                    _hgController.GetCpriInfo(out _n5103Name, out _n5103Serial, out _n5103Fpga);
                    _hasReadCpri = true;
                }

                // Each byte is read by first writing its address to Sfp1Address and then reading
                // Sfp1Data, so the address has to be set just before each read. The decode helpers
                // set their own addresses, which is why addresses 11 and 12 are set again after
                // them.
                if ( _hgController.Sfp1Present )
                {
                    // Byte 0 is decoded to a module type name. Byte 1 is shown as its raw number,
                    // so a value of 4 gives "4". Byte 2 becomes a connector name.
                    _hgController.Sfp1Address = 0;
                    _sfp1Identifier = this.IdentifierDecode( _hgController.Sfp1Data );
                    _hgController.Sfp1Address = 1;
                    _sfp1ExtIdentifier = _hgController.Sfp1Data.ToString();
                    _hgController.Sfp1Address = 2;
                    _sfp1Connector = this.ConnectorDecode( _hgController.Sfp1Data );
                    // These five helpers read bytes 4 to 10 themselves and write the matching
                    // _sfp1 fields directly instead of returning a string.
                    this.TransceiverSonetDecode(_hgController, SfpModuleOption.SFP1);
                    this.TransceiverFCLinkLengthDecode( _hgController, SfpModuleOption.SFP1 );
                    this.TransceiverFCTechDecode( _hgController, SfpModuleOption.SFP1 );
                    this.TransceiverFCMediaDecode( _hgController, SfpModuleOption.SFP1 );
                    this.TransceiverFCSpeedDecode( _hgController, SfpModuleOption.SFP1 );
                    // Byte 11 gives the encoding name and byte 12 the nominal bit rate, scaled by
                    // 100 in NominalBitRateDecode.
                    _hgController.Sfp1Address = 11;
                    _sfp1Encoding = this.EncodingDecode( _hgController.Sfp1Data );
                    _hgController.Sfp1Address = 12;
                    _sfp1NominalBitRate = this.NominalBitRateDecode( _hgController.Sfp1Data );
                    // The vendor name is built from the 16 bytes at addresses 20 through 35, each
                    // added as one character, so the result always has 16 characters, padding
                    // bytes included. It starts from "" because the loop only appends.
                    _sfp1VendorName = "";
                    for ( int i = 20; i <= 35; i++ )
                    {
                        _hgController.Sfp1Address = (uint)i;
                        // Convert.ToChar turns the ushort read into the char with that code; every
                        // ushort value fits in a char, so this conversion does not throw.
                        _sfp1VendorName = _sfp1VendorName + Convert.ToChar( _hgController.Sfp1Data );
                    }
                }
                else
                {
                    // For an absent module every SFP1 field is set to NA, so values from a module
                    // read on an earlier update are not shown.
                    _sfp1Identifier = NA;
                    _sfp1ExtIdentifier = NA;
                    _sfp1Connector = NA;
                    _sfp1TransceiverSonet = NA;
                    _sfp1TransceiverFCTech = NA;
                    _sfp1TransceiverFCLinkLength = NA;
                    _sfp1TransceiverFCMedia = NA;
                    _sfp1TransceiverFCSpeed = NA;
                    _sfp1Encoding = NA;
                    _sfp1NominalBitRate = NA;
                    _sfp1VendorName = NA;
                }

                // SFP2 is read the same way through its own address and data members. The two
                // modules share no state except the controller.
                if ( _hgController.Sfp2Present )
                {
                    _hgController.Sfp2Address = 0;
                    _sfp2Identifier = this.IdentifierDecode( _hgController.Sfp2Data );
                    _hgController.Sfp2Address = 1;
                    _sfp2ExtIdentifier = _hgController.Sfp2Data.ToString();
                    _hgController.Sfp2Address = 2;
                    _sfp2Connector = this.ConnectorDecode( _hgController.Sfp2Data );
                    this.TransceiverSonetDecode( _hgController, SfpModuleOption.SFP2 );
                    this.TransceiverFCLinkLengthDecode( _hgController, SfpModuleOption.SFP2 );
                    this.TransceiverFCTechDecode( _hgController, SfpModuleOption.SFP2 );
                    this.TransceiverFCMediaDecode( _hgController, SfpModuleOption.SFP2 );
                    this.TransceiverFCSpeedDecode( _hgController, SfpModuleOption.SFP2 );
                    _hgController.Sfp2Address = 11;
                    _sfp2Encoding = this.EncodingDecode( _hgController.Sfp2Data );
                    _hgController.Sfp2Address = 12;
                    _sfp2NominalBitRate = this.NominalBitRateDecode( _hgController.Sfp2Data );
                    // As for SFP1, the 16 bytes at addresses 20 to 35 give a 16-character vendor
                    // name.
                    _sfp2VendorName = "";
                    for ( int i = 20; i <= 35; i++ )
                    {
                        _hgController.Sfp2Address = (uint)i;
                        _sfp2VendorName = _sfp2VendorName + Convert.ToChar( _hgController.Sfp2Data );
                    }
                }
                else
                {
                    // For an absent SFP2, all of its eleven fields become NA.
                    _sfp2Identifier = NA;
                    _sfp2ExtIdentifier = NA;
                    _sfp2Connector = NA;
                    _sfp2TransceiverSonet = NA;
                    _sfp2TransceiverFCTech = NA;
                    _sfp2TransceiverFCLinkLength = NA;
                    _sfp2TransceiverFCMedia = NA;
                    _sfp2TransceiverFCSpeed = NA;
                    _sfp2Encoding = NA;
                    _sfp2NominalBitRate = NA;
                    _sfp2VendorName = NA;
                }
            }
        }

        /// <summary>
        /// Creates the 22 SFP specs, one for each field and module, adds them to Properties and
        /// marks them read-only. Each spec gets the current field value as its last argument, which
        /// is still null at this point in the constructor. The text a caller sees for these specs
        /// comes from GetHwSystemPropertyValue.
        /// </summary>
        private void AddSfpProperties()
        {
            // The numeric prefixes sort these categories after "3. N5103A Details" when category
            // names are compared as strings.
            string sfp1CatName = "4. SFP1 Details";
            string sfp2CatName = "5. SFP2 Details";

            _sfp1IdentifierSpec = new PropertySpec("Identifier", typeof(string), sfp1CatName, "Description Here", _sfp1Identifier);
            // Each SFP2 name is its SFP1 name plus a trailing space, so the two names in a pair
            // stay distinct while reading the same.
            _sfp2IdentifierSpec = new PropertySpec("Identifier ", typeof(string), sfp2CatName, "Description Here", _sfp2Identifier);
            _sfp1ExtIdentifierSpec = new PropertySpec("Extended Identifier", typeof(string), sfp1CatName, "Description Here", _sfp1ExtIdentifier);
            _sfp2ExtIdentifierSpec = new PropertySpec("Extended Identifier ", typeof(string), sfp2CatName, "Description Here", _sfp2ExtIdentifier);
            _sfp1ConnectorSpec = new PropertySpec("Connector", typeof(string), sfp1CatName, "Description Here", _sfp1Connector);
            _sfp2ConnectorSpec = new PropertySpec("Connector ", typeof(string), sfp2CatName, "Description Here", _sfp2Connector);
            _sfp1TransceiverSonetSpec = new PropertySpec("Transceiver, SONET Compliance Codes", typeof(string), sfp1CatName, "Description Here", _sfp1TransceiverSonet);
            _sfp2TransceiverSonetSpec = new PropertySpec("Transceiver, SONET Compliance Codes ", typeof(string), sfp2CatName, "Description Here", _sfp2TransceiverSonet);
            _sfp1TransceiverFCLinkLengthSpec = new PropertySpec("Transceiver, Fibre Channel link length", typeof(string), sfp1CatName, "Description Here", _sfp1TransceiverFCLinkLength);
            _sfp2TransceiverFCLinkLengthSpec = new PropertySpec("Transceiver, Fibre Channel link length ", typeof(string), sfp2CatName, "Description Here", _sfp2TransceiverFCLinkLength);
            _sfp1TransceiverFCTechSpec = new PropertySpec("Transceiver, Fibre Channel transmitter technology", typeof(string), sfp1CatName, "Description Here", _sfp1TransceiverFCTech);
            _sfp2TransceiverFCTechSpec = new PropertySpec("Transceiver, Fibre Channel transmitter technology ", typeof(string), sfp2CatName, "Description Here", _sfp2TransceiverFCTech);
            _sfp1TransceiverFCMediaSpec = new PropertySpec("Transceiver, Fibre Channel transmission media", typeof(string), sfp1CatName, "Description Here", _sfp1TransceiverFCMedia);
            _sfp2TransceiverFCMediaSpec = new PropertySpec("Transceiver, Fibre Channel transmission media ", typeof(string), sfp2CatName, "Description Here", _sfp2TransceiverFCMedia);
            _sfp1TransceiverFCSpeedSpec = new PropertySpec("Transceiver, Fibre Channel speed", typeof(string), sfp1CatName, "Description Here", _sfp1TransceiverFCSpeed);
            _sfp2TransceiverFCSpeedSpec = new PropertySpec("Transceiver, Fibre Channel speed ", typeof(string), sfp2CatName, "Description Here", _sfp2TransceiverFCSpeed);
            _sfp1EncodingSpec = new PropertySpec("Encoding", typeof(string), sfp1CatName, "Description Here", _sfp1Encoding);
            _sfp2EncodingSpec = new PropertySpec("Encoding ", typeof(string), sfp2CatName, "Description Here", _sfp2Encoding);
            _sfp1NominalBitRateSpec = new PropertySpec("Nominal Bit Rate", typeof(string), sfp1CatName, "Description HEre", _sfp1NominalBitRate);
            _sfp2NominalBitRateSpec = new PropertySpec("Nominal Bit Rate ", typeof(string), sfp2CatName, "Description HEre", _sfp2NominalBitRate);
            _sfp1VendorNameSpec = new PropertySpec("Vendor Name", typeof(string), sfp1CatName, "Description HEre", _sfp1VendorName);
            _sfp2VendorNameSpec = new PropertySpec("Vendor Name ", typeof(string), sfp2CatName, "Description HEre", _sfp2VendorName);
            // Specs are added in pairs, SFP1 then SFP2, for each field in turn.
            Properties.Add(_sfp1IdentifierSpec);
            Properties.Add(_sfp2IdentifierSpec);
            Properties.Add(_sfp1ExtIdentifierSpec);
            Properties.Add(_sfp2ExtIdentifierSpec);
            Properties.Add(_sfp1ConnectorSpec);
            Properties.Add(_sfp2ConnectorSpec);
            Properties.Add(_sfp1TransceiverSonetSpec);
            Properties.Add(_sfp2TransceiverSonetSpec);
            Properties.Add(_sfp1TransceiverFCLinkLengthSpec);
            Properties.Add(_sfp2TransceiverFCLinkLengthSpec);
            Properties.Add(_sfp1TransceiverFCTechSpec);
            Properties.Add(_sfp2TransceiverFCTechSpec);
            Properties.Add(_sfp1TransceiverFCMediaSpec);
            Properties.Add(_sfp2TransceiverFCMediaSpec);
            Properties.Add(_sfp1TransceiverFCSpeedSpec);
            Properties.Add(_sfp2TransceiverFCSpeedSpec);
            Properties.Add(_sfp1EncodingSpec);
            Properties.Add(_sfp2EncodingSpec);
            Properties.Add(_sfp1NominalBitRateSpec);
            Properties.Add(_sfp2NominalBitRateSpec);
            Properties.Add(_sfp1VendorNameSpec);
            Properties.Add(_sfp2VendorNameSpec);

            // Every SFP spec's Attributes is replaced with just ReadOnlyAttribute.Yes, so any
            // consumer that honours ReadOnlyAttribute treats these values as not editable.
            _sfp1IdentifierSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp2IdentifierSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp1ExtIdentifierSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp2ExtIdentifierSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp1ConnectorSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp2ConnectorSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp1TransceiverSonetSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp2TransceiverSonetSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp1TransceiverFCLinkLengthSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp2TransceiverFCLinkLengthSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp1TransceiverFCTechSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp2TransceiverFCTechSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp1TransceiverFCMediaSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp2TransceiverFCMediaSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp1TransceiverFCSpeedSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp2TransceiverFCSpeedSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp1EncodingSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp2EncodingSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp1NominalBitRateSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp2NominalBitRateSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp1VendorNameSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            _sfp2VendorNameSpec.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };

        }

		/// <summary>
		/// Adds the three N5103A specs after the base's own properties, and only when
		/// ShowConnectionOnly is false. No default value or read-only attribute is set for them
		/// here; their text comes from GetHwSystemPropertyValue.
		/// </summary>
		protected override void AddHwSystemProperties()
		{
			base.AddHwSystemProperties();
			if (ShowConnectionOnly == false)
			{
				string n5103ACatName = "3. N5103A Details";

				// Unlike the SFP specs, these three are created without a description or a default
				// value.
				_descriptionSpec = new PropertySpec("Description", typeof(string), n5103ACatName);
				_serialSpec = new PropertySpec("Serial Number", typeof(string), n5103ACatName);
				_fpgaSpec = new PropertySpec("FPGA Version Number", typeof(string), n5103ACatName);
				
				Properties.Add(_descriptionSpec);
				Properties.Add(_serialSpec);
				Properties.Add(_fpgaSpec);

			}
		}

		/// <summary>
		/// Returns the text for one property. The value starts as NA and becomes the N5101A value
		/// when the property belongs to the N5101A group. In simulation that result is returned at
		/// once, so N5103A and SFP properties show NA. On hardware the property is compared with
		/// each stored spec in turn. The first match supplies its cached string, and if none
		/// matches, the earlier value (N5101A text or NA) is kept.
		/// </summary>
		protected override string GetHwSystemPropertyValue( PropertySpec property )
		{
			string propValue = NA;
			N5101A_N5103A_HwSystem hwSystem = m_hwSystem as N5101A_N5103A_HwSystem;

			if ( IsPropertyOfType( property, "N5101A" ) )
			{
				propValue = GetN5101APropertyValue( property.Name, hwSystem.N5101A );
			}

			// The simulation check comes after the N5101A lookup, so N5101A values still appear in
			// simulation while all the N5103A and SFP branches are skipped.
			if ( hwSystem.IsSimulation )
			{
				return propValue;
			}

			// The description is read from the system object on every call. Serial and FPGA come
			// from the CPRI read cached by UpdateSfpDetails, so they are null until that has run
			// on real hardware.
			if ( _descriptionSpec == property )
			{
				propValue = hwSystem.N5103ADescription;
			}
			else if ( _serialSpec == property )
			{
				propValue = _n5103Serial;
			}
			else if ( _fpgaSpec == property )
			{
				propValue = _n5103Fpga;
			}
			else if ( _sfp1IdentifierSpec == property )
			{
				// Each SFP branch returns its field as last cached. The result is null if hardware
				// was never read, NA if the module was absent or no tested flag was set, and
				// decoded text otherwise.
				propValue = _sfp1Identifier;
			}
			else if ( _sfp1ExtIdentifierSpec == property )
			{
				propValue = _sfp1ExtIdentifier;
			}
			else if ( _sfp1ConnectorSpec == property )
			{
				propValue = _sfp1Connector;
			}
			else if ( _sfp1TransceiverSonetSpec == property )
			{
				propValue = _sfp1TransceiverSonet;
			}
			else if ( _sfp1TransceiverFCLinkLengthSpec == property )
			{
				propValue = _sfp1TransceiverFCLinkLength;
			}
			else if ( _sfp1TransceiverFCTechSpec == property )
			{
				propValue = _sfp1TransceiverFCTech;
			}
			else if ( _sfp1TransceiverFCMediaSpec == property )
			{
				propValue = _sfp1TransceiverFCMedia;
			}
			else if ( _sfp1TransceiverFCSpeedSpec == property )
			{
				propValue = _sfp1TransceiverFCSpeed;
			}
			else if ( _sfp1EncodingSpec == property )
			{
				propValue = _sfp1Encoding;
			}
			else if ( _sfp1NominalBitRateSpec == property )
			{
				propValue = _sfp1NominalBitRate;
			}
			else if ( _sfp1VendorNameSpec == property )
			{
				propValue = _sfp1VendorName;
			}
			else if ( _sfp2IdentifierSpec == property )
			{
				propValue = _sfp2Identifier;
			}
			else if ( _sfp2ExtIdentifierSpec == property )
			{
				propValue = _sfp2ExtIdentifier;
			}
			else if ( _sfp2ConnectorSpec == property )
			{
				propValue = _sfp2Connector;
			}
			else if ( _sfp2TransceiverSonetSpec == property )
			{
				propValue = _sfp2TransceiverSonet;
			}
			else if ( _sfp2TransceiverFCLinkLengthSpec == property )
			{
				propValue = _sfp2TransceiverFCLinkLength;
			}
			else if ( _sfp2TransceiverFCTechSpec == property )
			{
				propValue = _sfp2TransceiverFCTech;
			}
			else if ( _sfp2TransceiverFCMediaSpec == property )
			{
				propValue = _sfp2TransceiverFCMedia;
			}
			else if ( _sfp2TransceiverFCSpeedSpec == property )
			{
				propValue = _sfp2TransceiverFCSpeed;
			}
			else if ( _sfp2EncodingSpec == property )
			{
				propValue = _sfp2Encoding;
			}
			else if ( _sfp2NominalBitRateSpec == property )
			{
				propValue = _sfp2NominalBitRate;
			}
			else if ( _sfp2VendorNameSpec == property )
			{
				propValue = _sfp2VendorName;
			}
       
			return propValue;
		}

        /// <summary>
        /// Maps the module type byte to a name. Values 0 to 3 each have their own name, 4 to 127
        /// give "Reserved", and anything above 127 gives "Vendor specific". Because the input is a
        /// ushort, values above 255 also fall through to that last case. For example, 3 returns
        /// "SFP transceiver".
        /// </summary>
        private string IdentifierDecode( ushort val )
        {
            // see SFF-8472 Rev 9.5

            if ( val == 0 )
            {
                return "Unknown or unspecified";
            }
            if ( val == 1 )
            {
                return "GBIC";
            }
            if ( val == 2 )
            {
                return "Module/connector soldered to motherboard";
            }
            if ( val == 3 )
            {
                return "SFP transceiver";
            }
            if ( val >= 4 && val <= 127 )
            {
                return "Reserved";
            }
            // from 128 to 255
            return "Vendor specific";
        }

        /// <summary>
        /// Maps the connector byte to a name by value. Values 0 to 11, 32 and 33 are named, 12 to
        /// 31 and 34 to 127 give "Reserved", and every value from 128 up gives "Vendor specific".
        /// For example, 7 gives "LC" and 20 gives "Reserved".
        /// </summary>
        private string ConnectorDecode( ushort val )
        {
            // see SFF-8472 Rev 9.5

            if ( val == 0 )
            {
                return "Unknown or unspecified";
            }
            if ( val == 1 )
            {
                return "SC";
            }
            if ( val == 2 )
            {
                return "Fibre Channel Style 1 copper connector";
            }
            if ( val == 3 )
            {
                return "Fibre Channel Style 2 copper connector";
            }
            if ( val == 4 )
            {
                return "BNC/TNC";
            }
            if ( val == 5 )
            {
                return "Fibre Channel coaxial headers";
            }
            if ( val == 6 )
            {
                return "FiberJack";
            }
            if ( val == 7 )
            {
                return "LC";
            }
            if ( val == 8 )
            {
                return "MT-RJ";
            }
            if ( val == 9 )
            {
                return "MU";
            }
            if ( val == 10 )
            {
                return "SG";
            }
            if ( val == 11 )
            {
                return "Optical Pigtail";
            }
            if ( val >= 12 && val <= 31 )
            {
                return "Reserved";
            }
            if ( val == 32 )
            {
                return "HSSDC II";
            }
            if ( val == 33 )
            {
                return "Copper Pigtail";
            }
            if ( val >= 34 && val <= 127 )
            {
                return "Reserved";
            }
            // from 128 to 255
            return "Vendor specific";
        }

        /// <summary>
        /// Values 0 to 4 are named and every larger value gives "Reserved". For example, 1 gives
        /// "8B10B" and 9 gives "Reserved".
        /// </summary>
        private string EncodingDecode( ushort val )
        {
            // see SFF-8472 Rev 9.5

            if ( val == 0 )
            {
                return "Unspecified";
            }
            if ( val == 1 )
            {
                return "8B10B";
            }
            if ( val == 2 )
            {
                return "4B5B";
            }
            if ( val == 3 )
            {
                return "NRZ";
            }
            if ( val == 4 )
            {
                return "Manchester";
            }
            // from 5 to 255
            return "Reserved";
        }

        /// <summary>
        /// The byte is taken as a count of 100 Mbit/s steps, so it is multiplied by 100: 25 gives
        /// "2500 MBits/sec" and 0 gives "0 MBits/sec". The largest ushort, 65535, gives 6553500,
        /// which still fits in an int.
        /// </summary>
        private string NominalBitRateDecode( ushort val )
        {
            // see SFF-8472 Rev 9.5

            int n = Convert.ToInt32( val );
            n *= 100;
            return n.ToString() + " MBits/sec";
        }

        /// <summary>
        /// Builds the SONET compliance text for one module from byte 4 bits 2 to 0 (OC 48) and byte
        /// 5 bits 6 to 4 (OC12) and 2 to 0 (OC3). Each set bit appends a label, with "; " before
        /// every label but the first. If no bit is set, the field becomes NA. Each branch tests
        /// which on its own, so a value other than SFP1 or SFP2 changes nothing.
        /// </summary>
        private void TransceiverSonetDecode( HgController c, SfpModuleOption which )
        {
            // Byte4, bits 0, 1 and 2

            if ( which == SfpModuleOption.SFP1 )
            {
                // The field is reset to "" first because labels are appended and the separator
                // test relies on an empty start. For example, byte 4 = 0x05 sets bits 2 and 0 and
                // gives "OC 48, long reach. ; OC 48, short reach. ", since the SFP1 labels end in
                // ". ".
                _sfp1TransceiverSonet = "";
                c.Sfp1Address = 4;

                if ( ( c.Sfp1Data & ( 1 << 2 ) ) == ( 1 << 2 ) )
                {
                    _sfp1TransceiverSonet += "OC 48, long reach. ";
                }
                if ( ( c.Sfp1Data & ( 1 << 1 ) ) == ( 1 << 1 ) )
                {
                    if ( _sfp1TransceiverSonet != "" )
                    {
                        _sfp1TransceiverSonet += "; ";
                    }
                    _sfp1TransceiverSonet += "OC 48, intermediate reach. ";
                }
                if ( ( c.Sfp1Data & ( 1 << 0 ) ) == ( 1 << 0 ) )
                {
                    if ( _sfp1TransceiverSonet != "" )
                    {
                        _sfp1TransceiverSonet += "; ";
                    }
                    _sfp1TransceiverSonet += "OC 48, short reach. ";
                }

                // Byte 5 is selected only after all byte 4 tests, so OC12 and OC3 labels always
                // follow any OC 48 labels in the text.
                c.Sfp1Address = 5;
                if ( ( c.Sfp1Data & ( 1 << 6 ) ) == ( 1 << 6 ) )
                {
                    if ( _sfp1TransceiverSonet != "" )
                    {
                        _sfp1TransceiverSonet += "; ";
                    }
                    _sfp1TransceiverSonet += "OC12, single mode long reach. ";
                }
                if ( ( c.Sfp1Data & ( 1 << 5 ) ) == ( 1 << 5 ) )
                {
                    if ( _sfp1TransceiverSonet != "" )
                    {
                        _sfp1TransceiverSonet += "; ";
                    }
                    _sfp1TransceiverSonet += "OC12, single mode inter. reach. ";
                }
                if ( ( c.Sfp1Data & ( 1 << 4 ) ) == ( 1 << 4 ) )
                {
                    if ( _sfp1TransceiverSonet != "" )
                    {
                        _sfp1TransceiverSonet += "; ";
                    }
                    _sfp1TransceiverSonet += "OC12, single mode short reach. ";
                }
                if ( ( c.Sfp1Data & ( 1 << 2 ) ) == ( 1 << 2 ) )
                {
                    if ( _sfp1TransceiverSonet != "" )
                    {
                        _sfp1TransceiverSonet += "; ";
                    }
                    _sfp1TransceiverSonet += "OC3, single mode long reach. ";
                }
                if ( ( c.Sfp1Data & ( 1 << 1 ) ) == ( 1 << 1 ) )
                {
                    if ( _sfp1TransceiverSonet != "" )
                    {
                        _sfp1TransceiverSonet += "; ";
                    }
                    _sfp1TransceiverSonet += "OC3, single mode inter. reach. ";
                }
                if ( ( c.Sfp1Data & ( 1 << 0 ) ) == ( 1 << 0 ) )
                {
                    if ( _sfp1TransceiverSonet != "" )
                    {
                        _sfp1TransceiverSonet += "; ";
                    }
                    _sfp1TransceiverSonet += "OC3, single mode short reach. ";
                }
                // An empty result means none of the nine tested bits was set.
                if ( _sfp1TransceiverSonet == "" )
                {
                    _sfp1TransceiverSonet = NA;
                }
            }

            if ( which == SfpModuleOption.SFP2 )
            {
                // SFP2 tests the same bits, but its labels have no trailing ". ", so byte 4 = 0x05
                // gives "OC 48, long reach; OC 48, short reach".
                _sfp2TransceiverSonet = "";
                c.Sfp2Address = 4;

                if ( ( c.Sfp2Data & ( 1 << 2 ) ) == ( 1 << 2 ) )
                {
                    _sfp2TransceiverSonet += "OC 48, long reach";
                }
                if ( ( c.Sfp2Data & ( 1 << 1 ) ) == ( 1 << 1 ) )
                {
                    if ( _sfp2TransceiverSonet != "" )
                    {
                        _sfp2TransceiverSonet += "; ";
                    }
                    _sfp2TransceiverSonet += "OC 48, intermediate reach";
                }
                if ( ( c.Sfp2Data & ( 1 << 0 ) ) == ( 1 << 0 ) )
                {
                    if ( _sfp2TransceiverSonet != "" )
                    {
                        _sfp2TransceiverSonet += "; ";
                    }
                    _sfp2TransceiverSonet += "OC 48, short reach";
                }

                // Byte 5 bits 7 and 3 are not tested, so they never add text.
                c.Sfp2Address = 5;
                if ( ( c.Sfp2Data & ( 1 << 6 ) ) == ( 1 << 6 ) )
                {
                    if ( _sfp2TransceiverSonet != "" )
                    {
                        _sfp2TransceiverSonet += "; ";
                    }
                    _sfp2TransceiverSonet += "OC12, single mode long reach";
                }
                if ( ( c.Sfp2Data & ( 1 << 5 ) ) == ( 1 << 5 ) )
                {
                    if ( _sfp2TransceiverSonet != "" )
                    {
                        _sfp2TransceiverSonet += "; ";
                    }
                    _sfp2TransceiverSonet += "OC12, single mode inter. reach";
                }
                if ( ( c.Sfp2Data & ( 1 << 4 ) ) == ( 1 << 4 ) )
                {
                    if ( _sfp2TransceiverSonet != "" )
                    {
                        _sfp2TransceiverSonet += "; ";
                    }
                    _sfp2TransceiverSonet += "OC12, single mode short reach";
                }
                if ( ( c.Sfp2Data & ( 1 << 2 ) ) == ( 1 << 2 ) )
                {
                    if ( _sfp2TransceiverSonet != "" )
                    {
                        _sfp2TransceiverSonet += "; ";
                    }
                    _sfp2TransceiverSonet += "OC3, single mode long reach";
                }
                if ( ( c.Sfp2Data & ( 1 << 1 ) ) == ( 1 << 1 ) )
                {
                    if ( _sfp2TransceiverSonet != "" )
                    {
                        _sfp2TransceiverSonet += "; ";
                    }
                    _sfp2TransceiverSonet += "OC3, single mode inter. reach";
                }
                if ( ( c.Sfp2Data & ( 1 << 0 ) ) == ( 1 << 0 ) )
                {
                    if ( _sfp2TransceiverSonet != "" )
                    {
                        _sfp2TransceiverSonet += "; ";
                    }
                    _sfp2TransceiverSonet += "OC3, single mode short reach";
                }
                if ( _sfp2TransceiverSonet == "" )
                {
                    _sfp2TransceiverSonet = NA;
                }
            }
         }

        /// <summary>
        /// Link length flags come from byte 7 bits 7 to 4, appended in that order. For example,
        /// 0x90 sets bits 7 and 4 and gives "very long distance; long distance". The lower bits of
        /// byte 7 are read by TransceiverFCTechDecode instead.
        /// </summary>
        private void TransceiverFCLinkLengthDecode( HgController c, SfpModuleOption which )
        {
            // Byte 7, bits 7, 6, 5 and 4

            if ( which == SfpModuleOption.SFP1 )
            {
                // The field is reset before appending, so repeated updates don't pile up text. An
                // empty result becomes NA.
                _sfp1TransceiverFCLinkLength = "";
                c.Sfp1Address = 7;

                if ( ( c.Sfp1Data & ( 1 << 7 ) ) == ( 1 << 7 ) )
                {
                    _sfp1TransceiverFCLinkLength += "very long distance";
                }
                if ( ( c.Sfp1Data & ( 1 << 6 ) ) == ( 1 << 6 ) )
                {
                    if ( _sfp1TransceiverFCLinkLength != "" )
                    {
                        _sfp1TransceiverFCLinkLength += "; ";
                    }
                    _sfp1TransceiverFCLinkLength += "short distance";
                }
                if ( ( c.Sfp1Data & ( 1 << 5 ) ) == ( 1 << 5 ) )
                {
                    if ( _sfp1TransceiverFCLinkLength != "" )
                    {
                        _sfp1TransceiverFCLinkLength += "; ";
                    }
                    _sfp1TransceiverFCLinkLength += "intermediate distance";
                }
                if ( ( c.Sfp1Data & ( 1 << 4 ) ) == ( 1 << 4 ) )
                {
                    if ( _sfp1TransceiverFCLinkLength != "" )
                    {
                        _sfp1TransceiverFCLinkLength += "; ";
                    }
                    _sfp1TransceiverFCLinkLength += "long distance";
                }
                if ( _sfp1TransceiverFCLinkLength == "" )
                {
                    _sfp1TransceiverFCLinkLength = NA;
                }
            }

            if ( which == SfpModuleOption.SFP2 )
            {
                // SFP2 uses the same bits and order, read through Sfp2Address and Sfp2Data.
                _sfp2TransceiverFCLinkLength = "";
                c.Sfp2Address = 7;

                if ( ( c.Sfp2Data & ( 1 << 7 ) ) == ( 1 << 7 ) )
                {
                    _sfp2TransceiverFCLinkLength += "very long distance";
                }
                if ( ( c.Sfp2Data & ( 1 << 6 ) ) == ( 1 << 6 ) )
                {
                    if ( _sfp2TransceiverFCLinkLength != "" )
                    {
                        _sfp2TransceiverFCLinkLength += "; ";
                    }
                    _sfp2TransceiverFCLinkLength += "short distance";
                }
                if ( ( c.Sfp2Data & ( 1 << 5 ) ) == ( 1 << 5 ) )
                {
                    if ( _sfp2TransceiverFCLinkLength != "" )
                    {
                        _sfp2TransceiverFCLinkLength += "; ";
                    }
                    _sfp2TransceiverFCLinkLength += "intermediate distance ";
                }
                if ( ( c.Sfp2Data & ( 1 << 4 ) ) == ( 1 << 4 ) )
                {
                    if ( _sfp2TransceiverFCLinkLength != "" )
                    {
                        _sfp2TransceiverFCLinkLength += "; ";
                    }
                    _sfp2TransceiverFCLinkLength += "long distance";
                }
                if ( _sfp2TransceiverFCLinkLength == "" )
                {
                    _sfp2TransceiverFCLinkLength = NA;
                }
            }
        }

        /// <summary>
        /// Transmitter technology flags come from byte 7 bits 1 and 0, then byte 8 bits 7 to 4,
        /// appended in that order. Byte 7 bit 1 and byte 8 bit 4 both add "Longwave laser", so byte
        /// 7 = 0x02 with byte 8 = 0x10 gives "Longwave laser; Longwave laser". Byte 8 bits 3 to 0
        /// are not tested, and with nothing set the field becomes NA.
        /// </summary>
        private void TransceiverFCTechDecode( HgController c, SfpModuleOption which )
        {
            if ( which == SfpModuleOption.SFP1 )
            {
                _sfp1TransceiverFCTech = "";
                c.Sfp1Address = 7;

                if ( ( c.Sfp1Data & ( 1 << 1 ) ) == ( 1 << 1 ) )
                {
                    _sfp1TransceiverFCTech += "Longwave laser";
                }
                if ( ( c.Sfp1Data & ( 1 << 0 ) ) == ( 1 << 0 ) )
                {
                    if ( _sfp1TransceiverFCTech != "" )
                    {
                        _sfp1TransceiverFCTech += "; ";
                    }
                    _sfp1TransceiverFCTech += "Electrical inter-enclosure";
                }

                // The switch to byte 8 comes after both byte 7 tests. Moving it earlier would make
                // those tests read byte 8.
                c.Sfp1Address = 8;
                if ( ( c.Sfp1Data & ( 1 << 7 ) ) == ( 1 << 7 ) )
                {
                    if ( _sfp1TransceiverFCTech != "" )
                    {
                        _sfp1TransceiverFCTech += "; ";
                    }
                    _sfp1TransceiverFCTech += "Electrical intra-enclosure";
                }
                if ( ( c.Sfp1Data & ( 1 << 6 ) ) == ( 1 << 6 ) )
                {
                    if ( _sfp1TransceiverFCTech != "" )
                    {
                        _sfp1TransceiverFCTech += "; ";
                    }
                    _sfp1TransceiverFCTech += "Shortwave laser w/o OFC";
                }
                if ( ( c.Sfp1Data & ( 1 << 5 ) ) == ( 1 << 5 ) )
                {
                    if ( _sfp1TransceiverFCTech != "" )
                    {
                        _sfp1TransceiverFCTech += "; ";
                    }
                    _sfp1TransceiverFCTech += "Shortwave laser w/ OFC";
                }
                if ( ( c.Sfp1Data & ( 1 << 4 ) ) == ( 1 << 4 ) )
                {
                    if ( _sfp1TransceiverFCTech != "" )
                    {
                        _sfp1TransceiverFCTech += "; ";
                    }
                    _sfp1TransceiverFCTech += "Longwave laser";
                }
                if ( _sfp1TransceiverFCTech == "" )
                {
                    _sfp1TransceiverFCTech = NA;
                }
            }

            // SFP2 uses the same bytes, bits and labels through its own address and data members.
            if ( which == SfpModuleOption.SFP2 )
            {
                _sfp2TransceiverFCTech = "";
                c.Sfp2Address = 7;

                if ( ( c.Sfp2Data & ( 1 << 1 ) ) == ( 1 << 1 ) )
                {
                    _sfp2TransceiverFCTech += "Longwave laser";
                }
                if ( ( c.Sfp2Data & ( 1 << 0 ) ) == ( 1 << 0 ) )
                {
                    if ( _sfp2TransceiverFCTech != "" )
                    {
                        _sfp2TransceiverFCTech += "; ";
                    }
                    _sfp2TransceiverFCTech += "Electrical inter-enclosure";
                }

                c.Sfp2Address = 8;
                if ( ( c.Sfp2Data & ( 1 << 7 ) ) == ( 1 << 7 ) )
                {
                    if ( _sfp2TransceiverFCTech != "" )
                    {
                        _sfp2TransceiverFCTech += "; ";
                    }
                    _sfp2TransceiverFCTech += "Electrical intra-enclosure";
                }
                if ( ( c.Sfp2Data & ( 1 << 6 ) ) == ( 1 << 6 ) )
                {
                    if ( _sfp2TransceiverFCTech != "" )
                    {
                        _sfp2TransceiverFCTech += "; ";
                    }
                    _sfp2TransceiverFCTech += "Shortwave laser w/o OFC";
                }
                if ( ( c.Sfp2Data & ( 1 << 5 ) ) == ( 1 << 5 ) )
                {
                    if ( _sfp2TransceiverFCTech != "" )
                    {
                        _sfp2TransceiverFCTech += "; ";
                    }
                    _sfp2TransceiverFCTech += "Shortwave laser w/ OFC";
                }
                if ( ( c.Sfp2Data & ( 1 << 4 ) ) == ( 1 << 4 ) )
                {
                    if ( _sfp2TransceiverFCTech != "" )
                    {
                        _sfp2TransceiverFCTech += "; ";
                    }
                    _sfp2TransceiverFCTech += "Longwave laser";
                }
                if ( _sfp2TransceiverFCTech == "" )
                {
                    _sfp2TransceiverFCTech = NA;
                }
            }
        }

        /// <summary>
        /// Transmission media flags come from byte 9 bits 7 to 2 and bit 0, appended from high to
        /// low; bit 1 is not tested. For example, 0x0C (bits 3 and 2) gives "Multi-mode, 62.5m;
        /// Multi-mode, 50m" and 0x01 gives "Single Mode".
        /// </summary>
        private void TransceiverFCMediaDecode( HgController c, SfpModuleOption which )
        {
            if ( which == SfpModuleOption.SFP1 )
            {
                _sfp1TransceiverFCMedia = "";
                c.Sfp1Address = 9;

                if ( ( c.Sfp1Data & ( 1 << 7 ) ) == ( 1 << 7 ) )
                {
                    _sfp1TransceiverFCMedia += "Twin Axial Pair";
                }
                if ( ( c.Sfp1Data & ( 1 << 6 ) ) == ( 1 << 6 ) )
                {
                    if ( _sfp1TransceiverFCMedia != "" )
                    {
                        _sfp1TransceiverFCMedia += "; ";
                    }
                    _sfp1TransceiverFCMedia += "Shielded Twisted Pair";
                }
                if ( ( c.Sfp1Data & ( 1 << 5 ) ) == ( 1 << 5 ) )
                {
                    if ( _sfp1TransceiverFCMedia != "" )
                    {
                        _sfp1TransceiverFCMedia += "; ";
                    }
                    _sfp1TransceiverFCMedia += "Miniature Coax";
                }
                if ( ( c.Sfp1Data & ( 1 << 4 ) ) == ( 1 << 4 ) )
                {
                    if ( _sfp1TransceiverFCMedia != "" )
                    {
                        _sfp1TransceiverFCMedia += "; ";
                    }
                    _sfp1TransceiverFCMedia += "Video Coax";
                }
                if ( ( c.Sfp1Data & ( 1 << 3 ) ) == ( 1 << 3 ) )
                {
                    if ( _sfp1TransceiverFCMedia != "" )
                    {
                        _sfp1TransceiverFCMedia += "; ";
                    }
                    _sfp1TransceiverFCMedia += "Multi-mode, 62.5m";
                }
                if ( ( c.Sfp1Data & ( 1 << 2 ) ) == ( 1 << 2 ) )
                {
                    if ( _sfp1TransceiverFCMedia != "" )
                    {
                        _sfp1TransceiverFCMedia += "; ";
                    }
                    _sfp1TransceiverFCMedia += "Multi-mode, 50m";
                }
                if ( ( c.Sfp1Data & ( 1 << 0 ) ) == ( 1 << 0 ) )
                {
                    if ( _sfp1TransceiverFCMedia != "" )
                    {
                        _sfp1TransceiverFCMedia += "; ";
                    }
                    _sfp1TransceiverFCMedia += "Single Mode";
                }
                // With none of the seven tested bits set, for example byte 9 = 0x02, the field
                // becomes NA.
                if ( _sfp1TransceiverFCMedia == "" )
                {
                    _sfp1TransceiverFCMedia = NA;
                }
            }

            // SFP2 decodes byte 9 with the same bits and labels.
            if ( which == SfpModuleOption.SFP2 )
            {
                _sfp2TransceiverFCMedia = "";
                c.Sfp2Address = 9;

                if ( ( c.Sfp2Data & ( 1 << 7 ) ) == ( 1 << 7 ) )
                {
                    _sfp2TransceiverFCMedia += "Twin Axial Pair";
                }
                if ( ( c.Sfp2Data & ( 1 << 6 ) ) == ( 1 << 6 ) )
                {
                    if ( _sfp2TransceiverFCMedia != "" )
                    {
                        _sfp2TransceiverFCMedia += "; ";
                    }
                    _sfp2TransceiverFCMedia += "Shielded Twisted Pair";
                }
                if ( ( c.Sfp2Data & ( 1 << 5 ) ) == ( 1 << 5 ) )
                {
                    if ( _sfp2TransceiverFCMedia != "" )
                    {
                        _sfp2TransceiverFCMedia += "; ";
                    }
                    _sfp2TransceiverFCMedia += "Miniature Coax";
                }
                if ( ( c.Sfp2Data & ( 1 << 4 ) ) == ( 1 << 4 ) )
                {
                    if ( _sfp2TransceiverFCMedia != "" )
                    {
                        _sfp2TransceiverFCMedia += "; ";
                    }
                    _sfp2TransceiverFCMedia += "Video Coax";
                }
                if ( ( c.Sfp2Data & ( 1 << 3 ) ) == ( 1 << 3 ) )
                {
                    if ( _sfp2TransceiverFCMedia != "" )
                    {
                        _sfp2TransceiverFCMedia += "; ";
                    }
                    _sfp2TransceiverFCMedia += "Multi-mode, 62.5m";
                }
                if ( ( c.Sfp2Data & ( 1 << 2 ) ) == ( 1 << 2 ) )
                {
                    if ( _sfp2TransceiverFCMedia != "" )
                    {
                        _sfp2TransceiverFCMedia += "; ";
                    }
                    _sfp2TransceiverFCMedia += "Multi-mode, 50m";
                }
                if ( ( c.Sfp2Data & ( 1 << 0 ) ) == ( 1 << 0 ) )
                {
                    if ( _sfp2TransceiverFCMedia != "" )
                    {
                        _sfp2TransceiverFCMedia += "; ";
                    }
                    _sfp2TransceiverFCMedia += "Single Mode";
                }
                if ( _sfp2TransceiverFCMedia == "" )
                {
                    _sfp2TransceiverFCMedia = NA;
                }
            }
        }

        /// <summary>
        /// Speed flags come from byte 10 bits 4, 2 and 0, appended from the highest; bits 7, 6, 5,
        /// 3 and 1 are not tested. For example, 0x15 sets all three and gives "400 MBytes/Sec; 200
        /// MBytes/Sec; 100 MBytes/Sec", while 0x00 gives NA.
        /// </summary>
        private void TransceiverFCSpeedDecode( HgController c, SfpModuleOption which )
        {
            if ( which == SfpModuleOption.SFP1 )
            {
                _sfp1TransceiverFCSpeed = "";
                c.Sfp1Address = 10;

                if ( ( c.Sfp1Data & ( 1 << 4 ) ) == ( 1 << 4 ) )
                {
                    _sfp1TransceiverFCSpeed += "400 MBytes/Sec";
                }
                if ( ( c.Sfp1Data & ( 1 << 2 ) ) == ( 1 << 2 ) )
                {
                    if ( _sfp1TransceiverFCSpeed != "" )
                    {
                        _sfp1TransceiverFCSpeed += "; ";
                    }
                    _sfp1TransceiverFCSpeed += "200 MBytes/Sec";
                }
                if ( ( c.Sfp1Data & ( 1 << 0 ) ) == ( 1 << 0 ) )
                {
                    if ( _sfp1TransceiverFCSpeed != "" )
                    {
                        _sfp1TransceiverFCSpeed += "; ";
                    }
                    _sfp1TransceiverFCSpeed += "100 MBytes/Sec";
                }
                // An empty result becomes NA, so the property doesn't show an empty string.
                if ( _sfp1TransceiverFCSpeed == "" )
                {
                    _sfp1TransceiverFCSpeed = NA;
                }
            }

            // SFP2 reads byte 10 through its own address and data members with the same bits and
            // labels.
            if ( which == SfpModuleOption.SFP2 )
            {
                _sfp2TransceiverFCSpeed = "";
                c.Sfp2Address = 10;

                if ( ( c.Sfp2Data & ( 1 << 4 ) ) == ( 1 << 4 ) )
                {
                    _sfp2TransceiverFCSpeed += "400 MBytes/Sec";
                }
                if ( ( c.Sfp2Data & ( 1 << 2 ) ) == ( 1 << 2 ) )
                {
                    if ( _sfp2TransceiverFCSpeed != "" )
                    {
                        _sfp2TransceiverFCSpeed += "; ";
                    }
                    _sfp2TransceiverFCSpeed += "200 MBytes/Sec";
                }
                if ( ( c.Sfp2Data & ( 1 << 0 ) ) == ( 1 << 0 ) )
                {
                    if ( _sfp2TransceiverFCSpeed != "" )
                    {
                        _sfp2TransceiverFCSpeed += "; ";
                    }
                    _sfp2TransceiverFCSpeed += "100 MBytes/Sec";
                }
                if ( _sfp2TransceiverFCSpeed == "" )
                {
                    _sfp2TransceiverFCSpeed = NA;
                }
            }
        }
 	}
}
