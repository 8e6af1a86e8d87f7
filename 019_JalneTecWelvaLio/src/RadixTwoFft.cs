/*
 * Computes an in-place forward discrete Fourier transform of a power-of-two-length complex signal
 * using the iterative radix-2 Cooley-Tukey algorithm. The constructor builds a bit-reversal index
 * table and half-length cosine/sine twiddle tables once. Forward reorders the input using that
 * table, then merges butterflies of growing length.
 */
namespace JalneTec.WelvaLio;

internal sealed class RadixTwoFft {
    // Cache bit-reversal and trig tables per instance (size must be power of two)
    private readonly int size;
    private readonly int[] reversed;
    private readonly double[] cos;
    private readonly double[] sin;

    public RadixTwoFft(int size) {
        // The value size & (size - 1) clears the lowest set bit, so it is zero only for a single
        // set bit: 8 & 7 = 0, but 6 & 5 = 4.
        if (size < 2 || (size & (size - 1)) != 0) {
            throw new ArgumentException("Size must be a power of two", nameof(size));
        }

        this.size = size;
        this.reversed = new int[size];
        int logN = (int)Math.Log2(size);
        for (int i = 0; i < size; i++) {
            int x = 0;
            for (int b = 0; b < logN; b++) {
                // For size 8 (logN 3), i = 1 (binary 001) maps to 4 (binary 100).
                x |= ((i >> b) & 1) << (logN - 1 - b);
            }
            this.reversed[i] = x;
        }

        this.cos = new double[size / 2];
        this.sin = new double[size / 2];
        for (int k = 0; k < size / 2; k++) {
            this.cos[k] = Math.Cos(2.0 * Math.PI * k / size);
            // The negated sine gives the twiddle e^(-2πik/N) used by a forward transform.
            this.sin[k] = -Math.Sin(2.0 * Math.PI * k / size);
        }
    }

    public int Size => this.size;

    // Compute an in-place forward FFT on the given complex arrays (Re/Im)
    // Assumes length == Size
    public void Forward(double[] re, double[] im) {
        // Bit-reversal permutation using precomputed table
        for (int i = 0; i < this.size; i++) {
            int j = this.reversed[i];
            // Swapping only when j > i exchanges each pair once; a second swap would undo it.
            if (j > i) {
                (re[i], re[j]) = (re[j], re[i]);
                (im[i], im[j]) = (im[j], im[i]);
            }
        }

        // Iterative Cooley-Tukey
        for (int len = 2; len <= this.size; len <<= 1) {
            int half = len >> 1;
            int step = this.size / len; // stride for twiddle
            for (int i = 0; i < this.size; i += len) {
                for (int k = 0; k < half; k++) {
                    // The index k * step stays below size / 2, so the half-length tables suffice.
                    double wr = this.cos[k * step];
                    double wi = this.sin[k * step];

                    int iu = i + k;
                    int iv = iu + half;

                    double tr = re[iv] * wr - im[iv] * wi;
                    double ti = re[iv] * wi + im[iv] * wr;

                    // The iv slot is written first because it needs the old re[iu] and im[iu]
                    // values.
                    re[iv] = re[iu] - tr;
                    im[iv] = im[iu] - ti;
                    re[iu] += tr;
                    im[iu] += ti;
                }
            }
        }
    }
}
