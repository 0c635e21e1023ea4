using System.Reflection;
using game.mono;
using mono.ui.elements;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace tests.game
{
	// Dragging a UI item: on BeginDrag the Draggable moves onto the DragManager's layer, and each
	// Drag places it under the pointer, less the point where it was grabbed.
	[Collection("UnityPlayerLoop")]
	public class DragDropTests
	{
		[Fact]
		public void The_dragged_item_follows_the_pointer()
		{
			PlayerLoopStandIn.Reset();
			var canvas = new GameObject("canvas", typeof(RectTransform));
			var layer = new GameObject("drag layer", typeof(RectTransform));
			layer.transform.SetParent(canvas.transform, false);
			var slot = new GameObject("slot", typeof(RectTransform));
			slot.transform.SetParent(canvas.transform, false);
			var item = new GameObject("item", typeof(RectTransform));
			item.transform.SetParent(slot.transform, false);
			var rect = (RectTransform)item.transform;
			rect.anchoredPosition = new Vector2(200, 0);
			var events = new GameObject("events").AddComponent<EventSystem>();

			// The scene's DragManager, with its layer and event system as the scene sets them.
			var managerGo = new GameObject("drag manager", typeof(RectTransform));
			managerGo.SetActive(false);
			var manager = managerGo.AddComponent<DragManager>();
			var fields = BindingFlags.Instance | BindingFlags.NonPublic;
			typeof(PDragManager_Dll).GetField("_layer", fields).SetValue(manager, (RectTransform)layer.transform);
			typeof(PDragManager_Dll).GetField("_eventSystem", fields).SetValue(manager, events);
			managerGo.SetActive(true);
			var drag = item.AddComponent<Draggable>();
			PlayerLoopStandIn.Step();

			var pointer = new PointerEventData(events) { position = new Vector2(210, 10) };
			((IBeginDragHandler)drag).OnBeginDrag(pointer);
			pointer.position = new Vector2(300, 60);
			((IDragHandler)drag).OnDrag(pointer);

			Assert.Same(layer.transform, item.transform.parent);
			Assert.Equal(new Vector2(290, 50), rect.anchoredPosition);
		}
	}
}
