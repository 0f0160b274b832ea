using UnityEngine;

public enum Posisi {
	ATAS,
	BAWAH,
	KIRI,
	KANAN
}
