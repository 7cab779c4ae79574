/*
 * Holds GPS coordinates in the form the catalog stores. GPSValue keeps one axis as signed
 * milliseconds of arc and derives degrees, minutes, seconds and display text from that. GPSPoint
 * holds a latitude and a longitude and packs them into the single ulong the image manager stores,
 * unpacking it the same way.
 */
using System;
using IXVEVO.CUE.ImageManager.Interop;

namespace IXVEVO.CUE.TALSALIA.AssetManagement
{
	[Serializable]
	public class GPSValue
	{
		/// <summary>
		/// 648000000 ms is 180 × 3,600,000, i.e. 180 degrees. The range checks are Debug.Asserts,
		/// active only in debug builds.
		/// </summary>
		const int MaxValue = 648000000;
		const float DegreesToMsRatio = 1000*60*60;
		
		int valueInMs = 0;
		/// <summary>
		/// Two letters: the first is shown for zero or positive values, the second for negative
		/// ones; defaults to "NS".
		/// </summary>
		string posNeg = "NS";
		public GPSValue(int value)
		{
			System.Diagnostics.Debug.Assert(System.Math.Abs(value) <= MaxValue);
			this.valueInMs = value;
		}
		public GPSValue(int value, string direction)
		{
			System.Diagnostics.Debug.Assert(direction.Length == 2);
			this.posNeg = direction.ToUpper();

			System.Diagnostics.Debug.Assert(System.Math.Abs(value) <= MaxValue);
			this.valueInMs = value;
		}
		/// <summary>
		/// Degrees are scaled by 3,600,000 and truncated toward zero, so 45.5 becomes 163800000.
		/// </summary>
		public GPSValue(float valueInDegrees)
		{
			int msValue = (int) (valueInDegrees*DegreesToMsRatio);
			System.Diagnostics.Debug.Assert(System.Math.Abs(msValue) <= MaxValue);
			this.valueInMs = msValue;
		}

		public GPSValue(float value, string direction)
		{
			System.Diagnostics.Debug.Assert(direction.Length == 2);
			this.posNeg = direction.ToUpper();

			int msValue = (int) (value*DegreesToMsRatio);
			System.Diagnostics.Debug.Assert(System.Math.Abs(msValue) <= MaxValue);
			this.valueInMs = msValue;
		}
		public GPSValue(int deg, int min, int sec, int millis)
		{
			// For negative coordinates only deg carries the sign, and it applies to the whole value,
			// so -10,30,0,0 gives -(10*3600000 + 1800000) = -37800000, i.e. -10.5 degrees.
			System.Diagnostics.Debug.Assert(-180 < deg && deg < 180);
			System.Diagnostics.Debug.Assert(0 <= min && min < 60);
			System.Diagnostics.Debug.Assert(0 <= sec && sec < 60);
			System.Diagnostics.Debug.Assert(0 <= millis && millis < 1000);

			valueInMs = (((System.Math.Abs(deg)*60 + min)*60) + sec)*1000 + millis;
			if( deg < 0 )
				valueInMs = -valueInMs;
		}

		/// <summary>
		/// Degrees keeps the sign and truncates toward zero, while the other parts are absolute:
		/// -37800000 gives -10, 30, 0, 0.
		/// </summary>
		public int Degrees {
			get { return valueInMs/(1000*60*60); }
		}
		public int Minutes {
			get { return System.Math.Abs((valueInMs/(1000*60))%60); }
		}
		public int Seconds {
			get { return System.Math.Abs((valueInMs/(1000))%60); }
		}
		public int Milliseconds {
			get { return System.Math.Abs(valueInMs%1000); }
		}
		
		public int RawMilliseconds {
			get { return valueInMs; }
		}
		public double RawDegrees {
			get { return valueInMs/DegreesToMsRatio; }
		}

		/// <summary>
		/// Prints absolute parts and lets the letter carry the sign, so -37800000 with "NS" prints
		/// 10:30:00.000 S.
		/// </summary>
		public override string ToString()
		{
			return System.Math.Abs(Degrees) + ":" + Minutes.ToString("d2") 
				+ ":" + Seconds.ToString("d2") + "." + Milliseconds.ToString("d3") 
				+ " " + posNeg[valueInMs>=0?0:1];
		}
	}

	[Serializable]
	public class GPSPoint
	{
		private GPSValue lat;
		private GPSValue lon;
		
		/// <summary>
		/// Latitude is the high 32 bits and longitude the low 32, each a two's-complement int, so a
		/// high word of 0xFFFFFFFF unpacks to a latitude of -1 ms.
		/// </summary>
		public GPSPoint( ulong rawValue )
		{
			lat = new GPSValue( (int) (uint) ( rawValue >> 32 ), "NS" );
			lon = new GPSValue( (int) (uint) ( rawValue & 0xFFFFFFFF ), "WE" );
		}
		public GPSPoint( int latitudeInMilliseconds, int longitudeInMilliseconds )
		{
			lat = new GPSValue( latitudeInMilliseconds, "NS" );
			lon = new GPSValue( longitudeInMilliseconds, "WE" );
		}
		
		public GPSValue Lat { get { return lat; } }
		public GPSValue Long { get { return lon; } }
		
		/// <summary>
		/// Packs back the same way; the uint casts stop a negative value from sign-extending into
		/// the other half.
		/// </summary>
		public ulong RawValue { get { return ( ( (ulong) (uint) lat.RawMilliseconds << 32 ) |   
						     (ulong) (uint) lon.RawMilliseconds ); } }

		/// <summary>
		/// Equality compares packed raw values; null equals only null.
		/// </summary>
		public static bool operator==(GPSPoint a, GPSPoint b)
		{
			// The object casts keep these null checks from calling this operator again.
			if( (object)a == null || (object)b == null )
				return (object)a == (object)b;
			return a.RawValue == b.RawValue;
		}
		public static bool operator!=(GPSPoint a, GPSPoint b)
		{
			return !(a == b);
		}

		public override bool Equals(object anyOldObject)
		{
			if( anyOldObject is GPSPoint )
				return (GPSPoint) anyOldObject == this;
			else
				return false;
		}
		/// <summary>
		/// Equal points share raw milliseconds and so hash alike; the direction letters play no
		/// part in equality or hashing.
		/// </summary>
		public override int GetHashCode()
		{
			return ((Lat.RawMilliseconds<<11) ^ Long.RawMilliseconds);
		}
		
		public override string ToString()
		{
			return Lat.ToString() + ", " + Long.ToString();
		}
	}
}
