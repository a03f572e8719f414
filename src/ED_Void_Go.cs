using UnityEngine;

/// <summary>
/// Event or callback about one GameObject (a thrown object that arrived, an effect that stopped).
/// </summary>
public delegate void ED_Void_Go(GameObject go);
