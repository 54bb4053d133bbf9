/// <summary>The test a battle-message condition (BtlIfCode) runs: true when the condition holds.</summary>
public delegate bool BtlIfFunc();
