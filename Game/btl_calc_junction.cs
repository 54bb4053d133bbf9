/*
 * Generates battle random numbers with a 32-bit linear congruential step and maps each state to a
 * float in [0,1]. Every chance test, integer draw and Range reads that float through fGet. The
 * three subclasses pin fGet and both chance tests to constants, so their results are fixed.
 */
using System;

public class bcalcRand : CppClass
{
    const ulong MAX = 0xffffffff;

    uint seed;
    
    public bcalcRand(uint s = 0) { seed = s; }

    uint iGet()
    {
        // C# integer arithmetic is unchecked by default, so the product wraps modulo 2^32.
        seed = (seed * 1566083941 + 1);     // とある計算によるハッシュ値(シード)

        return seed;
    }

    public virtual bool Prob(float p)
    {
        // The test is <=, so p = 1 always passes and p = 0 passes only on a draw of exactly 0.
        return fGet() <= p;

    }

    public virtual bool KaishinProb(float p)
    {
        return fGet() <= p;
    }

    public virtual int iGet(int i)
    {
        if(i <= 0) 
        {
            return 0;
        }
        
        float g = fGet() * i;
        int v = (int)(g);
        // fGet can return exactly 1.0; with i = 6 that gives v = 6, pulled back to 5 so the result
        // stays in 0..i-1.
        if (v == i)
        {
            v--;
        }             
        return v;       
    }

    public virtual float fGet()
    {
        uint i = iGet();

        i = i % 1664525;

        float g = (float)(i) / (float)(1664524);

        return g;
    }

    public virtual float Range(float min, float max)
    {
        float g = fGet();
        float r = max - min;

        return min + r * g;
    }

    public void Init(uint s) {  seed = s; }

};

public class bcalcRandAvg : bcalcRand
{
    public bcalcRandAvg(uint s = 0) : base()      { }
    public override bool Prob(float p)            { return true; }
    public override bool KaishinProb(float p)     { return false; }
    public override float fGet()                  { return 0.5f; }
};

public class bcalcRandEver1 : bcalcRand
{
    public bcalcRandEver1(uint s = 0) : base() { }
    public override bool Prob(float p)        { return true; }
    public override bool KaishinProb(float p) { return true; }
    public override float fGet()              { return 1.0f; }
};

public class bcalcRandEver0 : bcalcRand
{
    public bcalcRandEver0(uint s = 0) :base() { }
    public override bool Prob(float p)        { return false; }
    public override bool KaishinProb(float p) { return false; }
    public override float fGet()              { return 0.0f; }
};
