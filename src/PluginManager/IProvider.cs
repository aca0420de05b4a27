using UnityEngine;

public interface IProvider
{
	bool IsProviderEnable { get; set; }
	event AdAction FalseBackFromBackgroundEvent;
	void Initialize(Transform parent, string[] ids);
}
