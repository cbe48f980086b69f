/*
 * Controls a four-sided rotating platform whose faces are CHPlatformPiece objects, with piece i
 * facing front at i times 90 degrees of local yaw. Setting or animating the angle updates several
 * things: which piece is active, whether the angle counts as perfect, the corner splashes and the
 * turn sounds. A bounce punches the pivot with a tilt that depends on how close the angle is to a
 * face. Losing or reviving a piece updates the lava-hole edges it shares with its neighbours.
 * Angle, BestMatchAngle, platformWheelMomentum and inputDisabled are inherited.
 */
using UnityEngine;
using System.Collections.Generic;

public class CHPlatform : Platform {
    public List<CHPlatformPiece> platformPieces = new List<CHPlatformPiece>();
    public CHLiquid liquid;
    public Transform pivotTransform;
    CHBounceShape bounceShape;
    private int pieceIndex;

    /// <summary>
    /// This is the largest dip GetPlatformPieceDip returns. It is reached by the face opposite the
    /// current angle once platformDipScale is 1.
    /// </summary>
    public float platformDipAmount = -1;
    /// <summary>
    /// Eased from 0 to 1 by LowerPlatformPieces, and multiplied into every dip.
    /// </summary>
    private float platformDipScale = 0;
    /// <summary>
    /// Degrees either side of a face within which the angle counts as perfect.
    /// </summary>
    private float perfectAngleThreshold = 6;
    private float angleOffset = 0;
    /// <summary>
    /// The yaw is bucketed into 45 degree steps, and a turn sound plays whenever the bucket
    /// changes.
    /// </summary>
    private float angleTurnNoiseStep = 45;
    private int angleTurnNoiseValue = -1;
    private int previousAngleTurnNoiseValue = -1;
    private float paddleAngle = 0;
    /// <summary>
    /// Kept so OnRotationAnimationCancel can invalidate a running rotate-to-front animation.
    /// </summary>
    private DORVEZATimer rotationAnimationTimer;
    private int rotationDirection = 0;
    private float previousPlatformAngle;
    private DORVEZATimer lowerPlatformPieceTimer;

    public int PieceIndex {
        get {
            return pieceIndex;
        }
    }

    //Methods-------------------------------------------------------------------
    void Start() {
        // Each piece learns its owning platform and its list index, which is also its face number.
        for (int i = 0; i < platformPieces.Count; i++) {
            platformPieces[i].SetPlatform(this);
            platformPieces[i].SetPieceIndex(i);
        }
        platformWheelMomentum.DegradeSpinPowerOverTime = true;
    }

    /// <summary>
    /// Spin speed, spin count and bounce chain count are read straight from the wheel momentum.
    /// </summary>
    public float SpinSpeed {
        get { return platformWheelMomentum.SpinSpeed; }
    }

    public int SpinCount {
        get { return platformWheelMomentum.SpinCount; }
    }

    public int BounceChainCount {
        get { return platformWheelMomentum.BounceChainCount; }
    }

    /// <summary>
    /// Restores every piece and the momentum state, re-enables input, and sets angle 0, which
    /// recomputes the active piece and perfect state.
    /// </summary>
    public void Reset() {
        Debug.Log("Platform reset");
        platformWheelMomentum.DegradeSpinPowerOverTime = true;
        foreach (var platformPiece in platformPieces) {
            platformPiece.Reset();
        }
        platformWheelMomentum.Reset();
        inputDisabled = false;
        base.transform.localRotation = Quaternion.identity;
        SetPlatformAngle(0, true);
    }

    public void SetBounceShape(CHBounceShape newBounceShape) {
        bounceShape = newBounceShape;
    }

    public void OnBounce() {
        // Ignored while the game over sequence runs, so no collision or punch happens then.
        if (CHGameManager.IsGameOverSegueRunning() == false) {
            CurrentPlatformPiece.OnCollide();
            PunchPlatform();
        }
    }

    public void OnPostBounce() {
        platformWheelMomentum.ResetSpinCounter();
    }

    public CHPlatformPiece CurrentPlatformPiece {
        get {
            // Returns null when pieceIndex is outside the list.
            if (platformPieces != null && pieceIndex >= 0 && pieceIndex < platformPieces.Count) {
                return platformPieces[pieceIndex];
            }
            else {
                return null;
            }
        }
        set {

        }
    }

    public int MissingPlatformPieceCount {
        get {
            int count = 0;
            foreach (CHPlatformPiece piece in platformPieces) {
                if (!piece.IsRaised) {
                    count++;
                }
            }
            return count;
        }
    }

    public int RotationDirection {
        get {
            return rotationDirection;
        }
    }

    public override void SetPlatformAngle(float newAngle, bool snap = true) {
        // With snap set, the angle goes through DORVEZAMath.RoundTo with a step of 4.5 degrees (90
        // divided by 20).
        var roundedAngle = snap ? DORVEZAMath.RoundTo(newAngle, 90f / 20) : newAngle;
        // Corner splashes fire only when the new angle differs from the current world yaw, and
        // only raised pieces splash.
        if (transform.rotation.eulerAngles.y != roundedAngle) {
            CornerEffect(0, roundedAngle);
            CornerEffect(1, roundedAngle);
            CornerEffect(2, roundedAngle);
            CornerEffect(3, roundedAngle);
        }
        transform.localRotation = Quaternion.Euler(0, roundedAngle, 0);
        previousAngleTurnNoiseValue = angleTurnNoiseValue;
        // Dividing by 45 and truncating gives the bucket. For example, 30 gives 0 and 50 gives 1,
        // so the sound plays when crossing 45.
        angleTurnNoiseValue = (int)(roundedAngle / angleTurnNoiseStep);
        if (angleTurnNoiseValue != previousAngleTurnNoiseValue) {
            KASoundManager.Play(KASoundEvent.Platform_Turn, GetComponent<AudioSource>());
        }

        previousPlatformAngle = roundedAngle;
        // The active piece is updated before the perfect check, because that check writes to
        // CurrentPlatformPiece.
        UpdatePlatformPieceIndex();
        UpdatePlatformPerfect();
    }

    public void ResetPlatformPerfect() {
        foreach (CHPlatformPiece piece in platformPieces) {
            piece.ResetPerfectHighlight();
        }
    }

    private void UpdatePlatformPerfect() {
        // A piece targets its perfect highlight only when every condition holds: the angle is near
        // a face, the game is in play, and neither the tutorial nor the game over sequence is
        // running.
        if (IsPerfectAngle() && KAGameStateManager.IsGame && KATutorialManager.IsTutorialRunning == false && CHGameManager.IsGameOverSegueRunning() == false) {
            CurrentPlatformPiece.TargetPerfectAmount = 1;
        }
        else {
            CurrentPlatformPiece.TargetPerfectAmount = 0;
        }
    }

    private void UpdatePlatformPieceIndex() {
        // Rounds the yaw to the nearest quarter turn. For example, 350 divided by 90 is 3.89,
        // which rounds to 4, and modulo 4 wraps that back to face 0.
        int currentPlatformIndex = (int)Mathf.Round(transform.localEulerAngles.y / 90);
        currentPlatformIndex = currentPlatformIndex % 4;
        if (currentPlatformIndex != pieceIndex) {
            // The outgoing piece is deactivated and its highlight target cleared. Then the new
            // piece is activated and the game manager is told of the change.
            CurrentPlatformPiece.SetActivePiece(false);
            CurrentPlatformPiece.TargetPerfectAmount = 0;

            pieceIndex = currentPlatformIndex;
            CurrentPlatformPiece.SetActivePiece(true);

            CHGameManager.OnPlatformActivePieceChanged(CurrentPlatformPiece);
        }
    }

    public float PlatformAngle() {
        return transform.localRotation.eulerAngles.y;
    }

    public float PlatformAngleLocal() {
        return transform.localRotation.eulerAngles.y;
    }

    public float PlatformAngleCorrected() {
        return PlatformAngle() - 45;
    }

    public bool IsPerfectAngle() {
        // The comparison is strict, so a difference equal to perfectAngleThreshold is not perfect.
        return PerfectAngleDifference() < (perfectAngleThreshold);
    }

    float PerfectAngleDifference() {
        float angle = PlatformAngle();
        float closestFace = DORVEZAMath.RoundTo(angle, 90);
        return Mathf.Abs(angle - closestFace);
    }

    public override float BestMatchAngleWithMomentum(float momentum) {
        // Without an enabled bounce shape, the current angle is returned unchanged.
        if (bounceShape == null || bounceShape.enabled == false) {
            return Angle;
        }
        CHShape shape = bounceShape.CurrentShape;
        float limit = 60;

        // A fireball matches a missing piece rather than a raised one, so each test compares
        // IsRaised with isFireball.
        bool isFireball = shape.IsFireball;

        // Neighbours depend on the momentum sign. With positive momentum on face 0, the left face
        // is 1 and the right face is 3. Zero momentum counts as positive because Mathf.Sign
        // returns 1 for 0.
        int faceIndex = (int)Mathf.Round(Angle / 90) % 4;
        var leftFace = GetPieceWithIndex(faceIndex, (int)Mathf.Sign(momentum));
        var centerFace = GetPieceWithIndex(faceIndex, 0);
        var rightFace = GetPieceWithIndex(faceIndex, -(int)Mathf.Sign(momentum));

        // When the front face already suits the shape, the base class's BestMatchAngle decides.
        if (centerFace.type == shape.type && centerFace.IsRaised != isFireball) {
            return BestMatchAngle;
        }

        float leftFaceAngle = leftFace.pieceIndex * 90;
        float rightFaceAngle = rightFace.pieceIndex * 90;

        // DeltaAngle gives the signed shortest turn, so going from 350 to face 0 is +10 rather
        // than -350.
        float leftFaceDifference = Mathf.DeltaAngle(Angle, leftFaceAngle);
        float rightFaceDifference = Mathf.DeltaAngle(Angle, rightFaceAngle);

        // A neighbour wins only within 60 degrees of the current angle, and the face on the
        // momentum side is tried first.
        if (Mathf.Abs(leftFaceDifference) <= limit && leftFace.IsRaised != isFireball) {
            return leftFaceAngle;
        }
        if (Mathf.Abs(rightFaceDifference) <= limit && rightFace.IsRaised != isFireball) {
            return rightFaceAngle;
        }
        return BestMatchAngle;
    }

    public KAPlatformJump GetPlatformJumpAccuracy() {
        float angle = PlatformAngle();
        float closestFace = DORVEZAMath.RoundTo(angle, 90);
        float diff = Mathf.Abs(angle - closestFace);
        // Perfect covers 0 to perfectAngleThreshold from the nearest face. Outside 0 to 40 is a
        // near miss, and anything else is normal.
        bool perfect = DORVEZAMath.WithinRange(0, perfectAngleThreshold, diff);
        bool nearMiss = !DORVEZAMath.WithinRange(0, 40, diff);

        if (perfect) {
            return KAPlatformJump.Perfect;
        }
        else if (nearMiss) {
            return KAPlatformJump.NearMiss;
        }
        else {
            return KAPlatformJump.Normal;
        }
    }

    public void RotateRemainingPieceToFront() {
        // Turns to the first raised piece in list order, and does nothing if none is raised.
        foreach (CHPlatformPiece piece in platformPieces) {
            if (piece.IsRaised) {
                RotatePieceToFront(piece);
                break;
            }
        }
    }

    CHPlatformPiece GetLostPiece() {
        foreach (CHPlatformPiece piece in platformPieces) {
            if (!piece.IsRaised) {
                return piece;
            }
        }
        return null;
    }

    public void RotatePieceToFront(CHMatchType type, float? fixedDuration = null) {
        // For Fire, the target is the first piece that is not raised.
        if (type == CHMatchType.Fire) {
            RotatePieceToFront(GetLostPiece(), fixedDuration);
        }
        else {
            RotatePieceToFront(GetPieceWithType(type), fixedDuration);
        }
    }

    public void RotatePieceToFront(CHPlatformPiece platformPiece, float? fixedDuration = null) {
        if (platformPiece == null) {
            Debug.LogError("PlatformPiece is null!" + platformPiece);
            return;
        }
        float currentAngle = PlatformAngle();
        // Duration follows the shortest turn. For example, 90 degrees takes 0.5 seconds and 180
        // takes 1, and small turns get at least 0.3. The result is then divided by game speed.
        float targetAngle = (float)platformPiece.pieceIndex * 90;
        float deltaAngle = Mathf.DeltaAngle(currentAngle, targetAngle);
        float duration = Mathf.Clamp(Mathf.Abs(deltaAngle) / 180, 0.3f, 1);
        rotationDirection = (int)Mathf.Sign(deltaAngle);
        // On completion the platform lands exactly on the target and resets momentum and the
        // input-down angle. Each update eases along the shortest arc with QuadOut and refreshes
        // the active piece and perfect state.
        DORVEZATimer.Reuse(ref rotationAnimationTimer, duration / CHGameManager.GameSpeed(), (DORVEZATimer timer) => {
            Angle = targetAngle;
            OnRotationUpdate();
            platformWheelMomentum.ResetMomentum();
            platformWheelMomentum.ResetPlatformInputDownAngle();
        }, (DORVEZATimer timer) => {
            Angle = Mathf.LerpAngle(currentAngle, targetAngle, DORVEZAEase.QuadOut(timer.Progress));
            OnRotationUpdate();
        });
    }

    private void OnRotationUpdate() {
        UpdatePlatformPieceIndex();
        UpdatePlatformPerfect();
    }

    public void OnRotationAnimationCancel() {
        if (rotationAnimationTimer != null) {
            rotationAnimationTimer.Invalidate();
        }
    }

    public void SetActivePlatform(CHMatchType type, int offset = 0) {
        CHPlatformPiece piece = GetPieceWithType(type);
        if (piece != null) {
            SetActivePlatform(piece.pieceIndex, offset);
        }
    }

    public void SetActivePlatform(int platformIndex, int offset = 0) {
        // Sets the angle unsnapped. For example, index 3 with offset 1 gives 360, which
        // UpdatePlatformPieceIndex wraps to face 0.
        SetPlatformAngle((platformIndex + offset) * 90, false);
    }

    public CHPlatformPiece GetPieceWithType(CHMatchType type) {
        foreach (CHPlatformPiece piece in platformPieces) {
            if (piece.type == type) {
                return piece;
            }
        }
        return null;
    }

    public CHPlatformPiece GetPieceWithType(CHMatchType type, int offset) {
        // Shifts the enum value around four values, and adding 4 keeps an offset of -1
        // non-negative. For example, value 0 with offset -1 gives 3.
        return GetPieceWithType((CHMatchType)((DORVEZAMath.EnumToInt(type) + offset + 4) % 4));
    }

    public CHPlatformPiece GetPieceWithIndex(int index, int offset = 0) {
        // Adding 40 keeps the modulo non-negative while index plus offset is at least -40. For
        // example, index 0 with offset -1 gives 39 % 4 = 3.
        int indexOffset = ((index + 40 + offset) % 4);
        return platformPieces[indexOffset];
    }

    public void OnPieceRevived(CHPlatformPiece platformPiece) {
        Debug.LogFormat("OnPieceRevived - {0} - isRaised? {1}", platformPiece.name, platformPiece.IsRaised);
        UpdatePieceLavaHoles(platformPiece);
    }

    public void OnPieceDestroyed(CHPlatformPiece platformPiece) {
        Debug.LogFormat("OnPieceDestroyed - {0} - isRaised? {1}", platformPiece.name, platformPiece.IsRaised);
        UpdatePieceLavaHoles(platformPiece);
    }

    private void UpdatePieceLavaHolesGroup(CHPlatformPiece platformPiece) {
        CHPlatformPiece leftPiece = GetPieceWithIndex(platformPiece.pieceIndex, -1);
        CHPlatformPiece rightPiece = GetPieceWithIndex(platformPiece.pieceIndex, 1);
        UpdatePieceLavaHoles(platformPiece);
        UpdatePieceLavaHoles(leftPiece);
        UpdatePieceLavaHoles(rightPiece);
    }

    /// <summary>
    /// Each call sets one edge and passes null for the other. This piece's left and right edges
    /// follow its neighbours' raised state, and each neighbour's facing edge follows this piece.
    /// </summary>
    private void UpdatePieceLavaHoles(CHPlatformPiece platformPiece) {
        CHPlatformPiece leftPiece = GetPieceWithIndex(platformPiece.pieceIndex, -1);
        CHPlatformPiece rightPiece = GetPieceWithIndex(platformPiece.pieceIndex, 1);

        platformPiece.SetLavaHole(leftPiece.IsRaised, null);
        platformPiece.SetLavaHole(null, rightPiece.IsRaised);

        leftPiece.SetLavaHole(null, platformPiece.IsRaised);
        rightPiece.SetLavaHole(platformPiece.IsRaised, null);
    }

    public void RemovePiece(int index) {
        // Any index outside the list throws instead of being ignored.
        if (index >= 0 && index < platformPieces.Count) {
            platformPieces[index].SetRaised(false);
        }
        else {
            throw new System.IndexOutOfRangeException("Platform piece index is out of bounds");
        }
    }

    public void RaisePlatformPiece(int platformIndex) {
        RaisePlatformPiece(GetPieceWithIndex(platformIndex, 0));
    }

    public void RaisePlatformPiece(CHMatchType platformType) {
        RaisePlatformPiece(GetPieceWithType(platformType));
    }

    public void RaisePlatformPiece(CHPlatformPiece platformPiece) {
        // Rise is called only on a fallen piece. A raised one is logged and left alone.
        if (!platformPiece.IsRaised) {
            platformPiece.Rise();
        }
        else {
            Debug.Log(string.Format("Platform piece is already raised: {0}", platformPiece));
        }
    }

    public void RaiseRandomPlatformPiece(ref CHPlatformPiece chosenPiece) {
        chosenPiece = GetRandomFallenPlatformPiece();
        if (chosenPiece != null) {
            RaisePlatformPiece(chosenPiece);
        }
        else {
            Debug.Log("RaiseRandomPlatformPiece - <b>No platform pieces have fallen</b> - cannot raise any");
            chosenPiece = null;
        }
    }

    public CHPlatformPiece GetRandomFallenPlatformPiece() {
        List<CHPlatformPiece> fallenPieces = new List<CHPlatformPiece>();
        foreach (CHPlatformPiece piece in platformPieces) {
            if (!piece.IsRaised) {
                fallenPieces.Add(piece);
            }
        }
        if (fallenPieces.Count > 0) {
            // Random.Range with int bounds excludes the upper bound, so each fallen piece is
            // equally likely.
            return fallenPieces[Random.Range(0, fallenPieces.Count)];
        }
        return null;
    }

    void TriggerCheatPlatform(int index) {
        bool alt = Input.GetKey(KeyCode.LeftAlt);
        bool shift = Input.GetKey(KeyCode.LeftShift);

        // With left Alt held the piece at index is removed; otherwise it is raised.
        if (alt) {
            RemovePiece(index);
        }
        else {
            RaisePlatformPiece(index);
        }
        return;
    }

    void CornerEffect(int index, float platformAngle) {
        if (platformPieces[index].IsRaised) {
            // Corner i sits 45 degrees before face i, turned against the platform yaw, at radius
            // 2.7. For example, index 0 at yaw 0 gives -45.
            float angle = 90 * index - 45 - platformAngle;
            Vector3 position = DORVEZAMath.Vector3XZ(angle, 2.7f);
            if (liquid != null) {
                liquid.CollisionSplash(position, 0.1f, true);
            }
        }
    }

    public void SetInputDisabled(bool isInputDisabled) {
        inputDisabled = isInputDisabled;
    }

    public float RippleAngle() {
        // Gives the yaw's offset within the current quarter turn, negated. For example, yaw 10
        // gives -55 and yaw 50 gives -5.
        return -((PlatformAngle() + 45) % 90);
    }

    public void PunchPlatform() {
        PunchPlatform(false);
    }

    public void PunchPlatform(bool reverse) {
        float angle = PlatformAngle();
        bool punched = false;
        // Picks the first face whose signed distance from the yaw is within 45 degrees either way.
        // At exactly 45 the lower-index face wins.
        for (int i = 0; i < 4; i++) {
            float platformAngle = i * 90;
            float deltaAngle = Mathf.DeltaAngle(angle, platformAngle);
            if (deltaAngle >= -45 && deltaAngle <= 45) {
                punched = true;
                PunchPlatform(platformAngle, deltaAngle, reverse);
                break;
            }
        }
        if (!punched) {
            TriggerNearMiss();
        }
    }

    void PunchPlatform(float angle, float deltaAngle, bool reverse) {
        bool perfect = DORVEZAMath.WithinRange(0, 4, deltaAngle);
        bool nearMiss = !DORVEZAMath.WithinRange(0, 40, deltaAngle);
        // The tilt axes depend on the face. Face 0 gets x -1 and z -1, face 90 gets x 1 and z -1,
        // face 180 gets x 1 and z 1, and face 270 gets x -1 and z 1.
        float xDir = angle >= 90 && angle <= 180 ? 1 : -1;
        float zDir = angle >= 180 && angle <= 360 ? 1 : -1;
        // Perfect punches use 6, near misses 1 and the rest 3, and reverse flips the sign.
        float punchAmount = perfect ? 6 : (nearMiss ? 1 : 3);
        if (reverse) {
            punchAmount *= -1;
        }
        // Clears any leftover tilt before the new punch. iTween then calls ResetPunchPlatform on
        // this object when the punch ends.
        ResetPunchPlatform();
        iTween.PunchRotation(pivotTransform.gameObject, iTween.Hash("x", xDir * punchAmount, "z", zDir * punchAmount, "time", 2f, "oncomplete", "ResetPunchPlatform", "oncompletetarget", this.gameObject));

        if (nearMiss) {
            TriggerNearMiss();
        }
        else {
            // Bounces that are not near misses splash the liquid at radius 2.5 along RippleAngle.
            // The debug lines show that direction and the yaw for one second.
            Vector3 rippleVector = DORVEZAMath.Vector3XZ(RippleAngle(), 2.5f);
            Debug.DrawLine(transform.position, transform.position + rippleVector, Color.magenta, 1, false);
            Debug.DrawLine(transform.position, transform.position + DORVEZAMath.Vector3XZ(PlatformAngle(), 1), Color.yellow, 1, false);
            liquid.CollisionSplash(rippleVector, 1, false);
        }
    }

    void ResetPunchPlatform() {
        pivotTransform.localRotation = Quaternion.identity;
    }

    public void LowerPlatformPieces(float duration) {
        // Restarts the dip from zero, eases platformDipScale with QuadInOut over the duration, and
        // sets it to 1 on completion.
        platformDipScale = 0;
        System.Action<DORVEZATimer> animate = new System.Action<DORVEZATimer>((DORVEZATimer t) => {
            platformDipScale = DORVEZAEase.QuadInOut(t.Progress);
        });
        DORVEZATimer.Reuse(ref lowerPlatformPieceTimer, duration, (DORVEZATimer t) => {
            platformDipScale = 1;
        }, animate);
    }

    public float GetPlatformPieceDip(CHPlatformPiece piece) {
        // The active piece and fallen pieces never dip.
        if (piece.IsActivePiece || !piece.IsRaised) {
            return 0;
        }

        float angle = piece.pieceIndex * 90;
        float deltaAngle = Mathf.DeltaAngle(Angle, angle);

        // Degrees beyond a quarter of the way round. For example, a neighbour 90 degrees off gives
        // 45 and the opposite face gives 135, so distance / 135 runs from 1/3 to 1 before QuadOut.
        float distance = Mathf.Abs(deltaAngle) - 45;

        return Mathf.Lerp(0, platformDipAmount * platformDipScale, DORVEZAEase.QuadOut(distance / 135));
    }

    void TriggerNearMiss() {
        iTween.ShakePosition(pivotTransform.gameObject, iTween.Hash("x", 0.1f, "z", 0.1f));
    }

    public override void SetVisible(bool isVisible) {
        for (int i = 0; i < platformPieces.Count; i++) {
            platformPieces[i].SetVisible(isVisible);
        }
    }

    /// <summary>
    /// The input and spin hooks forward events to the tutorial, the game manager and the sound
    /// manager.
    /// </summary>
    public override void OnInputUp() {
        KATutorialManager.OnPlatformInputUp();
    }

    public override void OnSpinStart() {
        KATutorialManager.OnPlatformSpinStart();
    }

    public override void OnSpinStop() {
        CHGameManager.TriggerOnPlatformSpinStop();
        KASoundManager.Play(KASoundEvent.Platform_Stop);
    }

    public override void OnPlatformLockIn() {
        KASoundManager.Play(KASoundEvent.Platform_LockInCentre);
    }

    public void ResetTricks() {
        platformWheelMomentum.ResetTricks();
    }
}
