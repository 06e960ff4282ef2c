using System;

namespace ChameleonBAG
{
	//This class defines a complex number type and operators
	public class Complex
	{
		public double re;	//real part 
		public double im;	//imaginary part 

		public Complex( double real, double imaginary )
		{
			re=real;
			im=imaginary;
		}

		//Magnitude of this complex number
		public double Mag
		{
			get{return System.Math.Sqrt(re*re + im*im);}
		}

		//Magnitude of this complex number squared, "Magnitude Squared"
		public double MagSq
		{
			// This skips the square root, and it orders values the same way as Mag.
			get{return re*re + im*im;}
		}

		//Argument of this complex number
		public double Arg
		
		{
			// Atan2 returns a result in (-π, π] and works when re is 0.
			get{return System.Math.Atan2(im,re);}
		}

		//Define addition of a complex number
		public static Complex operator+ (Complex c1, Complex c2)
		{
			return new Complex(c1.re + c2.re, c1.im + c2.im); 
		}

		//Define multiplication of a complex number
		public static Complex operator* (Complex c1, Complex c2)
		{
			// For example, (1+2i)(3+4i) = (3-8) + (4+6)i = -5+10i.
			return new Complex(c1.re*c2.re - c1.im*c2.im, c1.re*c2.im+c2.re*c1.im);
		}

		//A human readable output for complex numbers
		public override string ToString()
		{
			return String.Format( "{0} + {1}i", re, im );
		}
	}
}
