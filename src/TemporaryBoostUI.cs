/*
 * Shows one widget per active temporary boost, keyed by its target parameter. ShowBoostWidget
 * builds a widget with a new icon, claims a free slot from availableBoostWidgetParents, and either
 * animates the widget in or places it directly. The two dictionaries record each parameter's
 * widget and slot until RemoveBoostWidget destroys the widget and frees the slot. Updates and
 * clicks reach a widget through the same key, and clicks also go to the controller set by
 * SetController. The whole UI hides in the prestige view and slides between anchors for the
 * gambling view.
 */
using System.Collections.Generic;
using UnityEngine;

public class TemporaryBoostUI : MonoBehaviour
{
	public Transform fixCoinModifierBoostIconPrefab;
	public Transform posProdModifierBoostIconPrefab;
	public Transform prodRewardBoostIconPrefab;

	public BoostWidget boostWidgetPrefab;
	public Transform[] availableBoostWidgetParents;
	public Transform defaultAnchor;
	public Transform gamblingViewAnchor;

	public GameObject tempBoostStartedFireworksPSPrefab;

	private TemporaryBoostController temporaryBoostController;
	private Dictionary<BoostData.TargetParameter, BoostWidget> activeWidgetsByTargetParameter;
	private Dictionary<BoostData.TargetParameter, Transform> parentTransformsByTargetParameter;

	void Awake()
	{
		activeWidgetsByTargetParameter = new Dictionary<BoostData.TargetParameter, BoostWidget>();
		parentTransformsByTargetParameter = new Dictionary<BoostData.TargetParameter, Transform>();
	}

	void Start()
	{
		GameController.onGameViewChanged += OnGameViewChanged;
	}

	void OnDestroy()
	{
		GameController.onGameViewChanged -= OnGameViewChanged;
	}

	void OnGameViewChanged()
	{
		// Unsubscribing happens only in OnDestroy, so a hidden object still hears view changes and
		// reappears on the next non-prestige view.
		gameObject.SetActive(GameController.gameViewType != GameViewType.PRESTIGE);
	}

	public void SetController(TemporaryBoostController controller)
	{
		temporaryBoostController = controller;
	}

	public void OnWidgetClicked(BoostData.TargetParameter targetParameter)
	{
		temporaryBoostController.OnTempBoostClicked(targetParameter);
		// An unknown key makes the indexer throw KeyNotFoundException.
		PlayFireworksEffect(activeWidgetsByTargetParameter[targetParameter].gameObject);
	}

	public void TweenVertical(GameViewType currentViewType)
	{
		// Widgets return to their resting positions before the panel itself slides.
		ResetBoostWidgetsAnimationAndLocalPosition();

		TweenPosition tweenPosition = GetComponent<TweenPosition>();
		// The tween starts from wherever the panel is now, so a switch mid-slide continues from
		// there.
		tweenPosition.from = transform.localPosition;
		tweenPosition.to = currentViewType == GameViewType.GAMBLING ? gamblingViewAnchor.localPosition : defaultAnchor.localPosition;

		tweenPosition.ResetToBeginning();
		tweenPosition.PlayForward();
	}

	void ResetBoostWidgetsAnimationAndLocalPosition()
	{
		foreach(KeyValuePair<BoostData.TargetParameter, BoostWidget> widgetForTargetParameter in activeWidgetsByTargetParameter)
		{
			widgetForTargetParameter.Value.ResetAnimationAndLocalPosition();
		}
	}

	public void UpdateTimeProgress(TemporaryBoostState boostState, float timeProgress, float timeMax)
	{
		if(activeWidgetsByTargetParameter.ContainsKey(boostState.TargetParameter))
		{
			activeWidgetsByTargetParameter[boostState.TargetParameter].UpdateTimeProgress(timeProgress, timeMax);
		}
		else
		{
			Debug.LogError("Trying to UpdateTimeProgress temproary boost icon that is not in activeWidgets container!! name: " + boostState.GetDisplayName());
		}
	}

	public void ShowBoostWidget(TemporaryBoostState boostState, Vector3 animStartPosition)
	{
		Transform boostIcon = GetBoostIconForTargetParameter(boostState.TargetParameter);

		// An unknown parameter gives a null icon, so no widget is made and only an error is
		// logged.
		if(boostIcon)
		{
			BoostWidget newBoostWidget = Instantiate(boostWidgetPrefab);
			Transform boostWidgetParent = GetParentForBoostWidget(boostState);

			newBoostWidget.Initialize(boostWidgetParent, this, boostState, boostIcon);
			// Add throws if the parameter already has a widget, so each parameter shows at most
			// one widget until RemoveBoostWidget runs.
			activeWidgetsByTargetParameter.Add(boostState.TargetParameter, newBoostWidget);
			parentTransformsByTargetParameter.Add(boostState.TargetParameter, boostWidgetParent);
			UpdateBoostWidgetInfo(boostState);

			// A boost that has not started flies in from animStartPosition, while one already
			// running is placed straight at its slot.
			if(!boostState.HasStarted)
			{
				newBoostWidget.AnimateToPosition(animStartPosition, boostWidgetParent.position);
			}
			else
			{
				newBoostWidget.transform.position = boostWidgetParent.position;
			}
		}
		else
		{
			Debug.LogError("Could not find temporary boost icon!");
		}
	}

	Transform GetParentForBoostWidget(TemporaryBoostState boostState)
	{
		// A parameter that already owns a slot keeps it; otherwise it takes the first slot not
		// held by any parameter.
		if(parentTransformsByTargetParameter.ContainsKey(boostState.TargetParameter))
		{
			return parentTransformsByTargetParameter[boostState.TargetParameter];
		}

		return GetNextFreeParentTransform();
	}

	Transform GetNextFreeParentTransform()
	{
		foreach(Transform availableParent in availableBoostWidgetParents)
		{
			if(!parentTransformsByTargetParameter.ContainsValue(availableParent))
			{
				return availableParent;
			}
		}

		// With every slot taken, the widget falls back to this object's own transform, so several
		// widgets can share it.
		Debug.LogError("No avaiable parent transform!");
		return transform;
	}

	public void UpdateBoostWidgetInfo(TemporaryBoostState boostState)
	{
		if(activeWidgetsByTargetParameter.ContainsKey(boostState.TargetParameter))
		{
			activeWidgetsByTargetParameter[boostState.TargetParameter].UpdateInfo(boostState);
		}
		else
		{
			Debug.LogError("Trying to update temproary boost icon that is not in activeWidgets container!! name: " + boostState.GetDisplayName());
		}
	}

	public void RemoveBoostWidget(TemporaryBoostState boostState)
	{
		BoostWidget widget;
		if(activeWidgetsByTargetParameter.TryGetValue(boostState.TargetParameter, out widget))
		{
			Destroy(widget.gameObject);
			activeWidgetsByTargetParameter.Remove(boostState.TargetParameter);
			parentTransformsByTargetParameter.Remove(boostState.TargetParameter);
		}
		else
		{
			Debug.LogError("Trying to remove temproary boost icon that is not in activeWidgets container!! name: " + boostState.GetDisplayName());
		}
	}

	Transform GetBoostIconForTargetParameter(BoostData.TargetParameter param)
	{
		// Each call makes a new icon instance from the prefab for that parameter, and the default
		// case returns null.
		Transform boostIcon = null;

		switch(param)
		{
		case BoostData.TargetParameter.FIXCOIN:
			boostIcon = Instantiate(fixCoinModifierBoostIconPrefab);
			break;
		case BoostData.TargetParameter.POSITIVE_PRODUCTIVITYMODIFIER:
			boostIcon = Instantiate(posProdModifierBoostIconPrefab);
			break;
		case BoostData.TargetParameter.PRODUCTIVITY_REWARD:
			boostIcon = Instantiate(prodRewardBoostIconPrefab);
			break;
		default:
			Debug.LogError("Icon does not exist for TargetParameter: " + param.ToFriendlyString());
			break;
		}

		return boostIcon;
	}

	void PlayFireworksEffect(GameObject targetGO)
	{
		// The effect is parented to this UI and moved to the clicked widget's world position.
		ParticleSystem ps = ParticleSystemUtils.InstantiateEffectUnder(tempBoostStartedFireworksPSPrefab, transform, true);
		ps.transform.position = Utils.GetWorldPositionOfCanvasElement(targetGO);
		ps.Play();
	}
}
