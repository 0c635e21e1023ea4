/*
 * Turns device input into touch events and entity operations once per tick, with one adapter for
 * no input, one for touch screens and one for mouse and keyboard. AuxIO_None is a shared instance
 * whose members do nothing and return null or zero. AuxIO_Phone turns touch phase changes into
 * Push, Release, Click and Drag events. AuxIO_Win stamps mouse, WASD and digit-key edges with the
 * entity's frame number, then maps them to Move, Locate, Fire and LocateEnd operations. Both
 * active adapters run their ticker heap first in Tick and pick a camera operator from the scene
 * camera's view mode.
 */
using pure.ticker;
using pure.utils.input;
using UnityEngine;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using game.cam;
using game.manager;

namespace game.ai.entity
{
	/// <summary>
	/// Single shared instance with a private constructor; ModelEntity starts with it as its io, so
	/// its Tick and Flush can be called with no entity set.
	/// </summary>
	public class AuxIO_None : IAuxIO, IAuxInternalTick
	{
		static AuxIO_None Default_Private {get;} = new AuxIO_None();
		public static AuxIO_None Default {
			get {
				return Default_Private;
			}
		}

		private AuxIO_None()
		{
		}

		#region IAuxInternalTick implementation

		public void Tick (double now)
		{
		}

		#endregion

		#region IAuxiliary implementation

		public void SetEntity(pure.stateMachine.interfaces.IEntity v)
		{
		}

		public void Enter()
		{
		}

		public void Exit()
		{
		}

		#endregion

		#region IAuxIO implementation

		void IAuxIO.Flush ()
		{
		}

		game.cam.ICameraOperator IAuxIO.cameraOperator {
			get {
				return null;
			}
		}

		IModelEntity IAuxIO.entity {
			get {
				return null;
			}
		}

		UnityEngine.Vector3 IAuxIO.cameraPosition {
			get {
				return Vector3.zero;
			}
		}

		TickerHeap IAuxIO.heap {
			get {
				return null;
			}
		}

		#endregion
	}

	/// <summary>
	/// Touch adapter that only raises events; it writes no operations, and Flush passes the notify
	/// state to the entity.
	/// </summary>
	public class AuxIO_Phone : IAuxIO, IAuxInternalTick
	{
		private IModelEntity _entity;

		#region IAuxIO implementation

		game.cam.ICameraOperator IAuxIO.cameraOperator {
			get {
				return _caculator;
			}
		}

		IModelEntity IAuxIO.entity {
			get {
				return _entity;
			}
		}

		UnityEngine.Vector3 IAuxIO.cameraPosition {
			get {
				return _cameraPos;
			}
		}
		
		/// <summary>
		/// Throws unless the entity is an IModelEntity, so _entity is non-null after a successful
		/// call.
		/// </summary>
		public void SetEntity(pure.stateMachine.interfaces.IEntity v)
		{
			_entity = v as IModelEntity;
			if(_entity == null) {
				throw new System.Exception("entity must typeof IModelEntity");
			}
		}

		private TickerHeap _heap = new TickerHeap();
		TickerHeap IAuxIO.heap {
			get {
				return _heap;
			}
		}

		#endregion

		/// <summary>
		/// Last stored touch per finger id; fingers with id 4 or more are ignored, so at most four
		/// fingers are tracked.
		/// </summary>
		private TouchInfo[] _fingers = new TouchInfo[MAX_FINGER];

		/// <summary>
		/// Starts on the first operator and keeps it until update_host reads another view mode from
		/// the camera.
		/// </summary>
		private ICameraOperator _caculator = h_move_calculators[0];

		private TouchEvent _events;

		private OperationNotify _notify = new OperationNotify();

		internal AuxIO_Phone(TouchEvent evt)
		{
			_events = evt;
		}

		/// <summary>
		/// The view mode's integer value indexes the three-entry operator table, so only values 0
		/// to 2 map to an operator.
		/// </summary>
		private CameraViewMode vmode {
			set {
				if(_mode == value) return;
				_mode = value;
				_caculator = h_move_calculators[(int)value];
			}
		}

		public void Enter()
		{
		}

		public void Exit()
		{
		}

		/// <summary>
		/// The heap runs before input, and touches are handled in index order, so events for one
		/// frame come out in Input.GetTouch order.
		/// </summary>
		public void Tick(double now)
		{
			_heap.Execute(now);
			update_host();
			int count = Input.touchCount;
			if(count == 0) return;
			for(int i = 0; i < count; i++) {
				process_touch_at(i);
			}
		}

		CameraViewMode _mode;
		Vector3 _cameraPos;

		void update_host()
		{
			var cam = SceneCenter.camCtrl;
			if(cam != null) {
				vmode = cam.viewMode;
				_cameraPos = cam.position;
			}
		}

		private void process_touch_at(int pointerId)
		{
			// The argument is a touch index, not a pointer id; it is also stored as touchId.
			Touch touch = Input.GetTouch (pointerId);
			if(touch.type == TouchType.Indirect) {
				return;
			}
			int fingerId = touch.fingerId;
			if(fingerId < 0 || fingerId >= MAX_FINGER) {
				return;
			}
			TouchInfo orign = _fingers[fingerId];
			TouchInfo now = new TouchInfo() {
				phase = touch.phase,
				screen = touch.position,
				touchId = pointerId,
				fingerId = fingerId,
			};
			// Events fire on Began, or when the phase differs from the stored one. A Stationary phase
			// produces nothing, and Moved only produces Drag after Began has been stored.
			if(orign.phase != touch.phase || touch.phase == TouchPhase.Began) {
				switch (touch.phase)
				{
					case TouchPhase.Began:
						now.type = TouchEventType.Push;
						_events.Invoke(now);
						_fingers[fingerId] = now;
						return;
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						now.type = TouchEventType.Release;
						_events.Invoke(now);
						// Distance is measured from the last stored position, which is the Began
						// point or the last Drag point. Example: stored (100,200) and released at
						// (100.05,200) gives 0.05 < 0.1, so Release is followed by Click.
						if((now.screen - orign.screen).magnitude < CLICK_THRESHOLD) {
							now.type = TouchEventType.Click;
							_events.Invoke(now);
							on_click(now);
						}

						// Storing type Nothing with phase Ended means the next Began for this
						// finger starts fresh.
						now.type = TouchEventType.Nothing;
						_fingers[fingerId] = now;
						return;
				}
			}
			// Repeated Moved frames skip the switch and land here. screenDelta is the change since
			// the previous stored position, e.g. (10,10) then (13,14) gives a delta of (3,4).
			if(touch.phase == TouchPhase.Moved) {
				now.type = TouchEventType.Drag;
				now.screenDelta = now.screen - orign.screen;
				_fingers[fingerId] = now;
				_events.Invoke(now);
				return;
			}

			return ;
		}

		/// <summary>
		/// Clicks over UI are not passed on to scene entity picking.
		/// </summary>
		static void on_click(TouchInfo evt)
		{
			var overui = SceneIO.IsOverUI(evt.screen);
			if(overui)
				return;
			SceneIO.ClickEntity(evt.screen);
		}

		const int MAX_FINGER = 4;

		const float CLICK_THRESHOLD = 0.1f;

		void IAuxIO.Flush ()
		{
			_notify.Flush(_entity);
		}

		private static ICameraOperator[] h_move_calculators = new ICameraOperator[] {
			new CameraOperator_Bird(),
			new CameraOperator_Tps(),
			new CameraOperator_Fps(),
		};
	}

	/// <summary>
	/// Mouse and keyboard adapter. Each tick it records press and release edges as frame stamps,
	/// then update_host turns them into operations on the entity.
	/// </summary>
	public class AuxIO_Win : IAuxIO, IAuxInternalTick
	{
		private IModelEntity _entity;

		#region IAuxIO implementation

		game.cam.ICameraOperator IAuxIO.cameraOperator {
			get {
				return _caculator;
			}
		}

		IModelEntity IAuxIO.entity {
			get {
				return _entity;
			}
		}

		UnityEngine.Vector3 IAuxIO.cameraPosition {
			get {
				return _cameraPos;
			}
		}

		/// <summary>
		/// Release must follow press by less than this, in the same time units as Tick's now, to
		/// count as a click.
		/// </summary>
		const float CLICK_INTERVAL = 0.3f;
		const int NUM_KEYS = 10;

		/// <summary>
		/// Frame stamps; a query such as is_mouse_down is true only when the stamp equals
		/// _currentFrame.
		/// </summary>
		private long[] _mouseDown = new long[MAX_MOUSE];
		private long[] _mouseClick = new long[MAX_MOUSE];
		private long[] _mouseUp = new long[MAX_MOUSE];
		private bool[] _mouseHold = new bool[MAX_MOUSE];
		/// <summary>
		/// Raw button state used only for edge detection. _mouseHold, in contrast, is set only when
		/// the press began off the UI.
		/// </summary>
		private bool[] _umouse = new bool[MAX_MOUSE];
		private Vector3[] _pressPosition = new Vector3[MAX_MOUSE];
		private double[] _pressTime = new double[MAX_MOUSE];

		private bool[] _keyHold = new bool[NUM_KEYS];
		private long[] _keyDown = new long[NUM_KEYS];
		private long[] _keyUp = new long[NUM_KEYS];
		/// <summary>
		/// Maps digit keys 0 to 9 onto slots of the same number; the _keyHold, _keyDown and _keyUp
		/// arrays use the same index.
		/// </summary>
		KeySLotPair[] _slots = new KeySLotPair[] {
			new KeySLotPair(KeyCode.Alpha0, 0),
			new KeySLotPair(KeyCode.Alpha1, 1),
			new KeySLotPair(KeyCode.Alpha2, 2),
			new KeySLotPair(KeyCode.Alpha3, 3),
			new KeySLotPair(KeyCode.Alpha4, 4),
			new KeySLotPair(KeyCode.Alpha5, 5),
			new KeySLotPair(KeyCode.Alpha6, 6),
			new KeySLotPair(KeyCode.Alpha7, 7),
			new KeySLotPair(KeyCode.Alpha8, 8),
			new KeySLotPair(KeyCode.Alpha9, 9),
		};

		/// <summary>
		/// Parallel with _directions and the _movePress, _moveRelease and _moveHolds arrays: W
		/// forward, S back, A left, D right.
		/// </summary>
		readonly KeyCode[] _moveKeys = new KeyCode[] {
			KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D
		};
		long[] _movePress = new long[4];
		long[] _moveRelease = new long[4];
		private bool[] _moveHolds = new bool[4] {false, false, false, false};

		private Vector3[] _directions = new Vector3[] {
			Vector3.forward,
			Vector3.back,
			Vector3.left,
			Vector3.right,
		};

		public void SetEntity(pure.stateMachine.interfaces.IEntity v)
		{
			_entity = v as IModelEntity;
			if(_entity == null) {
				throw new System.Exception("entity must typeof IModelEntity");
			}
		}

		private pure.ticker.TickerHeap _heap = new pure.ticker.TickerHeap();
		pure.ticker.TickerHeap IAuxIO.heap {
			get {
				return _heap;
			}
		}

		#endregion

		private game.cam.CameraViewMode _mode;
		private game.cam.ICameraOperator _caculator = h_move_calculators[0];

		private pure.utils.input.TouchEvent _events;

		private OperationNotify _notify = new OperationNotify();

		public AuxIO_Win(TouchEvent e)
		{
			_events = e;
		}

		private CameraViewMode vmode {
			set {
				if(_mode == value) return;
				_mode = value;
				_caculator = h_move_calculators[(int)value];
			}
		}

		public void Enter()
		{
		}

		/// <summary>
		/// Clears pending heap tasks when the adapter is swapped out.
		/// </summary>
		public void Exit()
		{
			_heap.Clear();
		}

		private long _currentFrame;
		private bool _overUI;
		private Vector2 _screen;
		private Vector3 _world;
		/// <summary>
		/// Frame for which _world and _hasWorld were computed; try_getworld uses it as a per-frame
		/// cache key.
		/// </summary>
		private long _worldFrame;

		private bool _hasWorld;
		private Ray _ray;
		bool _esc_up = false;

		/// <summary>
		/// Order matters: the frame, mouse ray and UI flag must be set before the update_* calls,
		/// because they stamp _currentFrame and call get_world. With no camera, _ray keeps its
		/// previous value.
		/// </summary>
		public void Tick(double now)
		{
			_heap.Execute(now);
			_currentFrame = _entity.time.frame;
			_screen = Input.mousePosition;
			var cam = SceneCenter.mainCamera ? SceneCenter.mainCamera : Camera.main;
			if(cam) {
				_ray = cam.ScreenPointToRay(_screen);
			}
			_overUI = SceneIO.IsOverUI();

			_esc_up = Input.GetKeyUp(KeyCode.Escape);

			for(int i = 0; i < MAX_MOUSE; i++) 
				update_mouse(i, now);
			
			for(int i = 0; i < 4; i++) 
				update_movekey(i);

			for(int i = 0; i < NUM_KEYS; i++)
				update_firekey(i);
			update_host();
			scene_click();
		}

		/// <summary>
		/// A mouse or WASD move takes priority over Locate. While locating, Escape or a digit
		/// pressed this frame ends locating; otherwise every held digit fires its slot on each
		/// tick.
		/// </summary>
		private void update_host()
		{
			var opt = _entity.operation;
			
			var cam = SceneCenter.camCtrl;
			if(cam != null) {
				vmode = cam.viewMode;
				_cameraPos = cam.position;
			}

			var location = _entity.attackCollection.GetLocationInfo();
			OperationVO vo;
			
			if(mouse_move(out vo)) {
				opt.Set(OperationCode.Move, vo);
			} else if(location && !_entity.attackCollection.uilocating) {
				opt.Set(OperationCode.Locate, new OperationVO() {
					opcode = OperationCode.Locate,
					world = get_world(),
					io = IOAction.Hold,
				});
			}
			if(is_mouse_hold(MouseKey.Right)) {
				fire_slot(0, opt, OperationCode.Fire);
			}
			if(location) {
				if(_esc_up) {
					_entity.attackCollection.aborting = true;
					// Escape marks the attack as aborting before ending the slot that is currently
					// locating.
					fire_slot(location.slot, opt, OperationCode.LocateEnd);
				}
				for(int i = 0; i < NUM_KEYS; ++i) {
					if(_keyDown[i] != _currentFrame) continue;
					fire_slot(i, opt, OperationCode.LocateEnd);
				}
			} else {
				for(int i = 0; i < NUM_KEYS; i++) {
					if(_keyHold[i]) {
						fire_slot(i, opt, OperationCode.Fire);
					}
				}
			}
		}

		void scene_click()
		{
			// Only a left click stamped this frame and not over UI picks an entity.
			if(_mouseClick[(int)MouseKey.Left] != _currentFrame) return;
			if (_overUI) {
				return;
			}
			var mp = Input.mousePosition;
			SceneIO.ClickEntity(mp);
		}

		/// <summary>
		/// Sends a Hold operation for the slot, aimed at the cursor's world point for this frame.
		/// </summary>
		void fire_slot(int idx, OperationCollection opt, OperationCode code)
		{
			opt.Set(code, new OperationVO() {
				opcode = code,
				slot = _slots[idx].slot,
				io = IOAction.Hold,
				world = get_world(),
			});
		}

		/// <summary>
		/// A press over UI still raises Push, tagged Mediator, but sets no down stamp or hold, so
		/// it cannot start a move. A release always raises Release and clears hold.
		/// </summary>
		private void update_mouse(int mouse, double now)
		{
			bool pressed = Input.GetMouseButton(mouse);
			// justPressed marks a press edge and justReleased a release edge, tracked in _umouse independently
			// of UI state.
			bool justPressed = pressed && !_umouse[mouse];
			bool justReleased = !pressed && _umouse[mouse];
			if (justPressed)
			{
				_umouse[mouse] = true;
			}
			if(justReleased)
			{
				_umouse[mouse] = false;
			}
			if (justPressed && !(_overUI))
			{
				_mouseDown[mouse] = _currentFrame;
				_mouseHold[mouse] = true;
				_pressPosition[mouse] = get_world();
				_pressTime[mouse] = now;
			}
			if (justPressed)
			{
				TouchInfo down = new TouchInfo() {
					over = _overUI ? TouchOver.Mediator : TouchOver.Scene,
					fingerId = mouse,
					phase = TouchPhase.Began,
					screen = Input.mousePosition,
					touchId = mouse,
					type = TouchEventType.Push,
					world = get_world(),
				};
				_events.Invoke(down);
			}
			if (justReleased)
			{
				TouchInfo up = new TouchInfo() {
					over = _overUI ? TouchOver.Mediator : TouchOver.Scene,
					fingerId = mouse,
					phase = TouchPhase.Ended,
					screen = Input.mousePosition,
					touchId = mouse,
					type = TouchEventType.Release,
					world = get_world(),
				};
				_events.Invoke(up);
				_mouseUp[mouse] = _currentFrame;
				// Example: pressed at now=10.0 and released at 10.2 gives 0.2 < 0.3, so this frame
				// gets a click stamp and a second event of type Click.
				if (now - _pressTime[mouse] < CLICK_INTERVAL)
				{
					_mouseClick[mouse] = _currentFrame;
					up.type = TouchEventType.Click;
					_events.Invoke(up);
				}
				_mouseHold[mouse] = false;
			}
		}

		private void update_firekey(int index)
		{
			KeyCode key = _slots[index].keycode;

			// While the IME has a selection the key counts as released, so a held slot ends its
			// hold.
			var pressed = Input.GetKey(key) && !Input.imeIsSelected;
			var justPressed = pressed && !_keyHold[index];
			if (justPressed)
			{
				_keyDown[index] = _currentFrame;
				_keyHold[index] = true;
			}
			if (!pressed && _keyHold[index])
			{
				_keyUp[index] = _currentFrame;
				_keyHold[index] = false;
			}
		}

		private void update_movekey(int index)
		{
			var key = _moveKeys[index];
			var pressed = Input.GetKey(key);
			if(pressed && !_moveHolds[index]) {
				_movePress[index] = _currentFrame;
				_moveHolds[index] = true;
			}
			if(!pressed && _moveHolds[index]) {
				_moveRelease[index] = _currentFrame;
				_moveHolds[index] = false;
			}
		}

		/// <summary>
		/// Raycasts into the nav scene at most once per frame; later calls in the same frame return
		/// the cached hit. On a miss, get_world falls back to Vector3.zero.
		/// </summary>
		private bool try_getworld(out Vector3 pos)
		{
			pos = Vector3.zero;
			if(_worldFrame == _currentFrame) {
				pos = _world;
				return _hasWorld;
			}
			_worldFrame = _currentFrame;
			var scene = _entity.navScene;
			int layer;
			if(scene != null && scene.Raycast(_ray, out pos, out layer)) {
				_world = pos;
				_hasWorld = true;
			} else {
				_hasWorld = false;
			}

			return _hasWorld;
		}

		private Vector3 get_world()
		{
			Vector3 world;
			return try_getworld(out world) ? world : Vector3.zero;
		}

		/// <summary>
		/// Any left-button edge or hold this frame builds a cursor-target move. Otherwise held WASD
		/// directions are summed unnormalized, e.g. W+D gives (1,0,1), and the camera operator
		/// converts that into a world target.
		/// </summary>
		private bool mouse_move(out OperationVO info)
		{
			info = new OperationVO();

			if(is_mouse_down(MouseKey.Left)) {
				info.io |= IOAction.Down;
			}
			if(is_mouse_hold(MouseKey.Left)) {
				info.io |= IOAction.Hold;
			}
			if(is_mouse_click(MouseKey.Left)) {
				info.io |= IOAction.Click;
			}
			if(is_mouse_up(MouseKey.Left)) {
				info.io |= IOAction.Up;
			}

			if(info.io != IOAction.None) {
				info.opcode = OperationCode.Move;
				info.world = get_world();
				return true;
			}

			Vector3 dir = new Vector3();
			for(int i = 0; i < 4; i++) {
				if(_moveHolds[i])
					dir += _directions[i];
			}
			if(dir != Vector3.zero) {
				info.opcode = OperationCode.Move;
				info.world = _caculator.CalcPosition(_entity, _cameraPos, dir);
				info.frame = _currentFrame;
				info.io = IOAction.Hold;
				return true;
			}
			return false;
		}

		Vector3 _cameraPos;

		/// <summary>
		/// Holds last from an off-UI press until release; the other three queries are true only in
		/// their stamp frame.
		/// </summary>
		private bool is_mouse_hold(MouseKey mouse)
		{
			return _mouseHold[(int)mouse];
		}
		
		private bool is_mouse_up(MouseKey mouse)
		{
			return _mouseUp[(int)mouse] == _currentFrame;
		}

		private bool is_mouse_click(MouseKey mouse)
		{
			return _mouseClick[(int)mouse] == _currentFrame;
		}
		
		private bool is_mouse_down(MouseKey mouse)
		{
			return _mouseDown[(int)mouse] == _currentFrame;
		}
		
		void IAuxIO.Flush ()
		{
			_notify.Flush(_entity);
		}

		const int MAX_MOUSE = 3;

		private static ICameraOperator[] h_move_calculators = new ICameraOperator[] {
			new CameraOperator_Bird(),
			new CameraOperator_Tps(),
			new CameraOperator_Fps(),
		};
	}
}
