/*
 * Drives a first-person Rigidbody character with Source-style movement. Update reads input, counts
 * down timers, turns body and camera, and animates crouch height and head bob. FixedUpdate
 * rebuilds the velocity on each physics step: it reloads what the solver left on the Rigidbody,
 * checks ground, applies gravity, runs either the slide or ground/air acceleration, fires a
 * buffered jump, and writes the sum back. Input callbacks only set flags and timers that these
 * loops read. Sensitivity is read from the shared MouseSensitivity preference and can be changed
 * at run time through SetSensitivity.
 */
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public class PlayerController : MonoBehaviour
{
    [Header("Камера и Мышь")]
    [SerializeField] private float mouseSensitivity = 0.1f; // Настоящая чувствительность мыши
    /// <summary>
    /// Pitch is clamped to plus or minus this angle, so at 80 the camera cannot flip over the top.
    /// </summary>
    [SerializeField] private float maxLookAngle = 80f;
    [SerializeField] private Transform cameraPosition;
    /// <summary>
    /// Only colliders on these layers count as ground in CheckGrounded's sphere cast.
    /// </summary>
    [SerializeField] private LayerMask groundLayer;

    [Header("Скорости передвижения (м/с)")]
    [SerializeField] private float moveSpeed = 6.5f;
    [SerializeField] private float sprintSpeed = 9.5f;
    [SerializeField] private float crouchSpeed = 3.0f; // Скорость при ходьбе пригнувшись
    
    [Header("Параметры Подката (Slide)")]
    [Tooltip("Начальная взрывная скорость подката")]
    [SerializeField] private float slideInitialSpeed = 15.0f;
    [Tooltip("Длительность скольжения в секундах")]
    [SerializeField] private float slideDuration = 0.85f;
    [Tooltip("Трение коленей при подкате")]
    [SerializeField] private float slideFriction = 2.8f; 
    [Tooltip("Наклон камеры набок при подкате (градусы)")]
    [SerializeField] private float slideCameraTiltAngle = 4.0f;
    /// <summary>
    /// Blocks a new slide for this long after any slide ends; a crouch press during it becomes a
    /// plain crouch.
    /// </summary>
    [SerializeField] private float slideCooldown = 0.35f; 

    [Header("Физика CS / Source (Bunnyhop & Strafe)")]
    [Tooltip("Трение на земле (гасит скорость, если не успели прыгнуть вовремя)")]
    [SerializeField] private float groundFriction = 5f;
    [Tooltip("Ускорение на земле")]
    [SerializeField] private float groundAcceleration = 10f;
    [Tooltip("Сила набора скорости в воздухе при стрейфах (sv_airaccelerate)")]
    [SerializeField] private float airAcceleration = 80f;
    [Tooltip("Лимит добавления скорости в воздухе")]
    [SerializeField] private float airCap = 2f;
    [Tooltip("Показывать спидометр на экране")]
    [SerializeField] private bool showSpeedometer = true;

    [Header("Гравитация и Прыжок")]
    [SerializeField] private float jumpHeight = 1.35f;
    /// <summary>
    /// This field, not Rigidbody gravity, drives both falling and jump launch speed; at defaults a
    /// jump launches at the square root of 1.35 times 2 times 25, about 8.2 m/s.
    /// </summary>
    [SerializeField] private float gravity = -25f; 
    /// <summary>
    /// Falling uses gravity times this, so descent accelerates at 45 m/s² against 25 m/s² on the
    /// way up.
    /// </summary>
    [SerializeField] private float fallMultiplier = 1.8f;
    /// <summary>
    /// Ground reach below the capsule bottom; the sphere cast in CheckGrounded is sized so it
    /// reaches exactly this far.
    /// </summary>
    [SerializeField] private float groundCheckDistance = 0.12f; 
    [Tooltip("Буфер прыжка (время поблажки для колесика мыши)")]
    [SerializeField] private float jumpBufferTime = 0.12f;

    [Header("Параметры приседания")]
    [SerializeField] private float standingHeight = 2.0f;
    [SerializeField] private float crouchingHeight = 1.05f;
    [SerializeField] private float standingCameraY = 1.6f;
    [SerializeField] private float crouchingCameraY = 0.8f;
    /// <summary>
    /// Lerp rate per second for both collider height and camera height.
    /// </summary>
    [SerializeField] private float crouchTransitionSpeed = 15f;

    [Header("Тряска Камеры (Headbob)")]
    public bool enableHeadBob = true;
    [SerializeField] private float walkBobSpeed = 12f;
    [SerializeField] private float walkBobAmount = 0.04f;
    [SerializeField] private float sprintBobSpeed = 15f;
    [SerializeField] private float sprintBobAmount = 0.07f;
    /// <summary>
    /// Decay rate of the camera dip that ExecuteJump sets.
    /// </summary>
    [SerializeField] private float impactRecoverySpeed = 6f;

    [Header("Звуки (Audio)")]
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip[] footstepSounds;
    [SerializeField] private AudioClip jumpSound;
    [SerializeField] private AudioClip landSound;
    [SerializeField] private AudioClip slideSound;

    /// <summary>
    /// This instance's Player map is enabled and disabled with the component, so disabling the
    /// controller stops its input.
    /// </summary>
    private PlayerControls controls;
    private Rigidbody rb;
    private CapsuleCollider col;

    private Vector2 moveInput;
    private Vector2 lookInput;
    
    // Физические векторы
    private Vector3 horizontalVelocity = Vector3.zero; 
    /// <summary>
    /// Carried across steps rather than copied from the Rigidbody; FixedUpdate only lowers it to
    /// the Rigidbody's Y velocity after collisions.
    /// </summary>
    private float verticalVelocity = 0f;               
    
    /// <summary>
    /// Set when a slide starts and steered by Slerp; read only while isSliding.
    /// </summary>
    private Vector3 slideDirection = Vector3.zero;
    
    private float cameraPitch = 0f;  
    /// <summary>
    /// Accumulated yaw in degrees, seeded from the transform and applied whole each frame, so any
    /// other rotation of the transform is overwritten.
    /// </summary>
    private float yRotation = 0f;    
    private float currentCameraTilt = 0f;
    
    private bool isGrounded;
    /// <summary>
    /// Previous step's ground state; CheckGrounded compares it to play the land sound once per
    /// landing.
    /// </summary>
    private bool wasGrounded;
    private bool isSprinting;
    private bool isCrouching;
    /// <summary>
    /// Counts down in Update with frame time but is read in FixedUpdate; above zero means a jump is
    /// pending and ground friction is skipped.
    /// </summary>
    private float jumpBufferTimer = 0f;
    
    private bool isSliding;
    private float slideTimer;
    private float slideCurrentSpeed;
    /// <summary>
    /// Decremented in Update; a slide is allowed again once it reaches zero.
    /// </summary>
    private float slideCooldownTimer;
    
    // Камера и тряска
    private float baseCameraY;
    private float bobTimer = 0f;
    private Vector3 bobOffset = Vector3.zero;
    private float currentImpactOffset = 0f;
    /// <summary>
    /// Latch so each bob trough plays one footstep.
    /// </summary>
    private bool stepTaken = false;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        col = GetComponent<CapsuleCollider>();

        mouseSensitivity = PlayerPrefs.GetFloat("MouseSensitivity", mouseSensitivity);

        // Gravity comes from CalculateCustomGravity and velocity is rebuilt every step, so
        // built-in gravity and physics rotation are switched off.
        rb.useGravity = false; 
        rb.freezeRotation = true;
        rb.interpolation = RigidbodyInterpolation.None;

        // Блокировка курсора в игре
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        // Falls back to the main camera; HandleMouseLook and HandleCameraAndBobbing write to
        // cameraPosition every frame.
        if (cameraPosition == null && Camera.main != null)
        {
            cameraPosition = Camera.main.transform;
        }
        
        baseCameraY = standingCameraY;
        yRotation = transform.eulerAngles.y;

        // Инициализация аудио-источника
        if (audioSource == null)
        {
            // An AudioSource is found or added so the PlayOneShot calls have a target.
            audioSource = GetComponent<AudioSource>();
            if (audioSource == null)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
            }
        }

        // Конфигурация контролов
        controls = new PlayerControls();

        // Sprint is a held flag, true from press until release.
        controls.Player.Sprint.started += ctx => isSprinting = true;
        controls.Player.Sprint.canceled += ctx => isSprinting = false;

        // A crouch press starts either a slide or a crouch; release ends both.
        controls.Player.Crouch.started += ctx => OnCrouchPressed();
        controls.Player.Crouch.canceled += ctx => OnCrouchReleased();

        // Presses only queue; the jump itself runs in FixedUpdate.
        controls.Player.Jump.performed += ctx => QueueJump();
    }

    void OnEnable() => controls.Player.Enable();
    void OnDisable() => controls.Player.Disable();

    void Update()
    {
        moveInput = controls.Player.Move.ReadValue<Vector2>();
        lookInput = controls.Player.Look.ReadValue<Vector2>();

        // Таймер буфера прыжка (пока есть время, прыжок "ждет" приземления)
        if (jumpBufferTimer > 0) jumpBufferTimer -= Time.deltaTime;
        
        // Таймер задержки после подката
        if (slideCooldownTimer > 0) slideCooldownTimer -= Time.deltaTime;

        // Колесико мыши - резервный прыжок
        if (Mouse.current != null && Mathf.Abs(Mouse.current.scroll.y.ReadValue()) > 0.1f)
        {
            // A scroll tick above 0.1 in either direction re-arms the buffer each frame, so a
            // wheel flick acts as a jump press.
            QueueJump();
        }

        HandleMouseLook();
        HandleCameraAndBobbing();
    }

    void FixedUpdate()
    {
        // Забираем скорость после столкновений физики: стена гасит горизонталь, потолок — взлёт
        horizontalVelocity = new Vector3(rb.linearVelocity.x, 0f, rb.linearVelocity.z);
        // Taking the smaller value lets a ceiling cut an upward velocity, since the Rigidbody's Y
        // drops, while keeping the script's own downward speed when the ground pushes the body
        // back up.
        verticalVelocity = Mathf.Min(verticalVelocity, rb.linearVelocity.y);

        // Ground is checked before gravity so a grounded fall is held at -2, and before movement
        // so this step picks ground or air rules.
        CheckGrounded();
        CalculateCustomGravity();

        ApplyMovement();

        // Исполнение отложенного прыжка при первом же контакте с землей
        if (jumpBufferTimer > 0 && isGrounded)
        {
            // Runs after ApplyMovement, so friction was already skipped this step and horizontal
            // speed carries into the jump; the jump's vertical speed then replaces gravity's
            // result.
            ExecuteJump();
        }
        
        // Сборка итоговой скорости в Rigidbody
        rb.linearVelocity = new Vector3(horizontalVelocity.x, verticalVelocity, horizontalVelocity.z);
        wasGrounded = isGrounded;
    }

    /// <summary>
    /// Регистрация запроса на прыжок в буфер
    /// </summary>
    private void QueueJump()
    {
        // Only refreshes the timer, so repeated presses do not stack jumps.
        jumpBufferTimer = jumpBufferTime;
    }

    private void OnCrouchPressed()
    {
        // Запуск Slide-а только если бежим вперед
        if (isSprinting && isGrounded && moveInput.y > 0.2f && slideCooldownTimer <= 0f)
        {
            // Needs sprint, ground, forward input above 0.2 and an expired cooldown; a press while
            // walking or in the air just crouches.
            StartSlide();
        }
        else
        {
            isCrouching = true;
        }
    }

    private void OnCrouchReleased()
    {
        isCrouching = false;
        if (isSliding)
        {
            // Releasing crouch cancels a slide and starts its cooldown.
            StopSlide();
        }
    }

    private void StartSlide()
    {
        isSliding = true;
        slideTimer = slideDuration;
        slideCurrentSpeed = slideInitialSpeed;
        
        // Вектор слайда привязываем к направлению движения в момент нажатия
        slideDirection = (transform.forward * moveInput.y + transform.right * moveInput.x).normalized;
        
        // Если стоим на месте и нажали кнопку - скользим строго вперед
        if (slideDirection.sqrMagnitude < 0.01f)
        {
            slideDirection = transform.forward;
        }

        if (slideSound != null)
        {
            audioSource.PlayOneShot(slideSound, 0.7f);
        }
    }

    private void StopSlide()
    {
        isSliding = false;
        // The cooldown starts however the slide ends: timer, low speed, release or jump.
        slideCooldownTimer = slideCooldown;
    }

    /// <summary>
    /// Обработка управления перемещением: глайды, спринт, физический стрейф в воздухе
    /// </summary>
    private void ApplyMovement()
    {
        if (isSliding)
        {
            // 1. ЛОГИКА ПОДКАТА: Скорость падает по экспоненте до скорости в приседе
            slideCurrentSpeed = Mathf.Lerp(slideCurrentSpeed, crouchSpeed, Time.fixedDeltaTime * slideFriction);
            slideTimer -= Time.fixedDeltaTime;

            // Игрок может слегка подруливать направление скольжения
            Vector3 targetDir = (transform.forward * moveInput.y + transform.right * moveInput.x).normalized;
            if (targetDir.sqrMagnitude > 0.01f)
            {
                // Moves 0.05 of the way toward the input direction per 0.02 s step, so steering is
                // gradual.
                slideDirection = Vector3.Slerp(slideDirection, targetDir, Time.fixedDeltaTime * 2.5f);
            }

            // Slide speed replaces the horizontal velocity rather than adding to it, so prior
            // momentum and collision changes are discarded while sliding.
            horizontalVelocity = slideDirection * slideCurrentSpeed;

            // Выход из подката по таймеру или по снижению скорости
            if (slideTimer <= 0f || slideCurrentSpeed <= crouchSpeed + 0.5f)
            {
                // With crouchSpeed 3 the slide ends at 3.5 m/s or when the timer runs out; crouch
                // then follows whether the button is still held.
                StopSlide();
                // Автоматически приседаем, если затухли, но кнопка все еще зажата
                isCrouching = controls.Player.Crouch.IsPressed();
            }
            // Friction and acceleration are skipped entirely on slide steps.
            return;
        }
        
        // 2. ОБЫЧНОЕ ДВИЖЕНИЕ (ХОДЬБА / СПРИНТ / ПРИСЕД / СТРЕЙФЫ)
        Vector3 wishDir = transform.forward * moveInput.y + transform.right * moveInput.x;
        wishDir.y = 0f;
        // Y is zeroed before normalizing; no input gives a zero wishDir, so the acceleration calls
        // add nothing and only friction acts.
        wishDir.Normalize();

        // Crouch wins over sprint, so crouching with sprint held still targets 3 m/s.
        float wishSpeed = isCrouching ? crouchSpeed : (isSprinting ? sprintSpeed : moveSpeed);

        if (isGrounded)
        {
            // Если не прыгнули сразу (буфер пуст), применяем трение на земле.
            // Если прыгнули — оно пропускается благодаря прыжку с сохранением скорости.
            if (jumpBufferTimer <= 0) 
            {
                ApplyGroundFriction();
            }
            
            // Friction runs before acceleration, so on flat ground speed settles where the two
            // balance.
            Accelerate(wishDir, wishSpeed, groundAcceleration);
        }
        else
        {
            // В ВОЗДУХЕ: Чистый Source-стрейф без потерь вектора
            AirAccelerate(wishDir, wishSpeed, airAcceleration, airCap);
        }
    }

    private void ApplyGroundFriction()
    {
        float speed = horizontalVelocity.magnitude;
        if (speed < 0.0001f)
        {
            // Near-zero speed is snapped to zero so the ratio below never divides by zero.
            horizontalVelocity = Vector3.zero;
            return;
        }

        float drop = speed * groundFriction * Time.fixedDeltaTime;
        float newSpeed = Mathf.Max(speed - drop, 0f);
        
        // Плавное торможение вектора с сохранением направления
        horizontalVelocity *= (newSpeed / speed);
    }

    private void Accelerate(Vector3 wishDir, float wishSpeed, float accel)
    {
        // Only the component of velocity along wishDir counts, so speed in other directions is
        // neither limited nor added to here.
        float currentSpeed = Vector3.Dot(horizontalVelocity, wishDir);
        float addSpeed = wishSpeed - currentSpeed;

        if (addSpeed <= 0f) return;

        // Example: accel 10, wish 6.5 and a 0.02 s step give 1.3 m/s, cut to the remaining
        // addSpeed.
        float accelSpeed = accel * wishSpeed * Time.fixedDeltaTime;
        accelSpeed = Mathf.Min(accelSpeed, addSpeed);

        horizontalVelocity += wishDir * accelSpeed;
    }

    private void AirAccelerate(Vector3 wishDir, float wishSpeed, float accel, float cap)
    {
        // With airCap 2 the target is 2 m/s whatever the walk or sprint speed.
        float clampedWishSpeed = Mathf.Min(wishSpeed, cap);
        
        // Проекция текущей скорости на желаемое направление
        float currentSpeed = Vector3.Dot(horizontalVelocity, wishDir);
        float addSpeed = clampedWishSpeed - currentSpeed;

        if (addSpeed <= 0f) return;

        // Uses the unclamped wishSpeed: 80 times 6.5 times 0.02 is 10.4, then capped by addSpeed
        // of at most 2. Moving at 10 m/s with wishDir perpendicular, the projection is 0, so 2 m/s
        // is added sideways and speed becomes the square root of 104, about 10.2.
        float accelSpeed = accel * wishSpeed * Time.fixedDeltaTime;
        accelSpeed = Mathf.Min(accelSpeed, addSpeed);

        horizontalVelocity += wishDir * accelSpeed;
    }

    /// <summary>
    /// Механика прыжка с сохранением горизонтального импульса
    /// </summary>
    private void ExecuteJump()
    {
        // Если инициируем прыжок во время подката, сбрасываем состояние слайда
        // и конвертируем всю энергию подката в горизонтальный"буст!".
        if (isSliding)
        {
            // A jump during a slide keeps the full current slide speed as horizontal velocity and
            // ends the slide.
            horizontalVelocity = slideDirection * slideCurrentSpeed;
            StopSlide();
        }

        // Формула скорости взлета от преодоления гравитации
        verticalVelocity = Mathf.Sqrt(jumpHeight * -2f * gravity);
        
        // Сброс буфера прыжка, чтобы исключить двойной/накопленный прыжок
        jumpBufferTimer = 0f;
        
        // Визуальная реакция тряски камеры на отрыв от пола
        if (enableHeadBob)
        {
            // The camera drops by 0.1, which HandleCameraAndBobbing decays back to zero.
            currentImpactOffset = 0.1f; 
        }

        if (jumpSound != null)
        {
            audioSource.PlayOneShot(jumpSound, 0.7f);
        }
    }

    private void CheckGrounded()
    {
        float radius = col.radius * 0.85f;
        // Puts the sphere's centre one radius above the capsule bottom.
        float distToBottom = (col.height * 0.5f) - radius;
        
        // Смещаем начало луча вверх, чтобы пройденный спидран обрыв (shoulder) 
        // не прижимал вас к геометрии мира во время прыжка
        Vector3 spherePos = transform.position + col.center - Vector3.up * distToBottom + Vector3.up * 0.05f;

        // The sphere starts 0.05 above the capsule bottom and travels groundCheckDistance plus
        // 0.05, so at defaults it detects ground up to 0.12 below the bottom.
        isGrounded = Physics.SphereCast(spherePos, radius, Vector3.down, out RaycastHit hit, groundCheckDistance + 0.05f, groundLayer, QueryTriggerInteraction.Ignore);

        // Звук приземления
        if (!wasGrounded && isGrounded && landSound != null)
        {
            // Plays only on the step where ground is found after a step without it.
            audioSource.PlayOneShot(landSound, 0.5f);
        }

        // Если стоим, но не в процессе прыжка — синхронизируем горизонтальный вектор
        // с реальным движением (для корректного трения и старта)
        if (isGrounded && jumpBufferTimer <= 0)
        {
            if (rb.linearVelocity.magnitude > 0.01f && horizontalVelocity == Vector3.zero)
            {
                horizontalVelocity = new Vector3(rb.linearVelocity.x, 0f, rb.linearVelocity.z);
            }
        }
    }

    private void CalculateCustomGravity()
    {
        if (isGrounded && verticalVelocity < 0)
        {
            // While standing, a small constant downward speed replaces accumulating gravity.
            verticalVelocity = -2f; 
        }
        else
        {
            // Rising uses -25 m/s², falling -45 m/s² at defaults.
            float appliedGravity = verticalVelocity < 0 ? gravity * fallMultiplier : gravity;
            verticalVelocity += appliedGravity * Time.fixedDeltaTime;
        }
    }


    private void HandleMouseLook()
    {
        // Обработка обзора с учетом чувствительности
        cameraPitch -= lookInput.y * mouseSensitivity;
        cameraPitch = Mathf.Clamp(cameraPitch, -maxLookAngle, maxLookAngle);

        float targetTilt = isSliding ? -slideCameraTiltAngle : 0f;
        // Roll eases toward -4 degrees while sliding and back to 0 after, at a rate of 10 per
        // second.
        currentCameraTilt = Mathf.Lerp(currentCameraTilt, targetTilt, Time.deltaTime * 10f);

        // Pitch and roll go on the camera and yaw on the body, so movement built from
        // transform.forward follows yaw only.
        cameraPosition.localRotation = Quaternion.Euler(cameraPitch, 0f, currentCameraTilt);

        yRotation += lookInput.x * mouseSensitivity;
        transform.rotation = Quaternion.Euler(0f, yRotation, 0f);
    }

    private void HandleCameraAndBobbing()
    {
        // Crouch and slide share the low collider and camera height.
        bool isLower = isCrouching || isSliding;
        
        // Эффект присада: понижение дип-коллайдера и линзы камеры
        float targetHeight = isLower ? crouchingHeight : standingHeight;
        float targetCamY = isLower ? crouchingCameraY : standingCameraY;

        col.height = Mathf.Lerp(col.height, targetHeight, Time.deltaTime * crouchTransitionSpeed);
        // Setting the centre to half the height keeps the capsule bottom at the transform's origin
        // while the height changes.
        col.center = new Vector3(col.center.x, col.height * 0.5f, col.center.z);

        baseCameraY = Mathf.Lerp(baseCameraY, targetCamY, Time.deltaTime * crouchTransitionSpeed);

        // Покачивание при ходьбе (обвязка затухает во время подката и в воздухе)
        if (moveInput.sqrMagnitude > 0.01f && isGrounded && !isSliding && enableHeadBob)
        {
            float speed = isSprinting ? sprintBobSpeed : walkBobSpeed;
            float amount = isSprinting ? sprintBobAmount : walkBobAmount;

            // With walkBobSpeed 12 the vertical bob period is 2π/12, about 0.52 s, giving roughly
            // one footstep every half second; sprint at 15 gives about 0.42 s.
            bobTimer += Time.deltaTime * speed;

            // Sideways sway runs at half the frequency: one left-right cycle per two vertical
            // bobs, that is, per two steps.
            bobOffset.x = Mathf.Cos(bobTimer * 0.5f) * amount;
            bobOffset.y = Mathf.Sin(bobTimer) * amount;

            // Триггер шагов в нижней точке кривой Sin
            if (Mathf.Sin(bobTimer) <= -0.9f && !stepTaken)
            {
                // A step plays at sin of -0.9 or lower and re-arms only above -0.2, so each trough
                // gives one step.
                PlayFootstep();
                stepTaken = true;
            }
            else if (Mathf.Sin(bobTimer) > -0.2f)
            {
                stepTaken = false;
            }
        }
        else
        {
            // Resets the phase so the next walk starts fresh while the offset eases back to zero.
            bobTimer = 0f;
            stepTaken = false;
            bobOffset = Vector3.Lerp(bobOffset, Vector3.zero, Time.deltaTime * 10f);
        }

        // Плавное восстановление камеры после смещения при прыжке
        currentImpactOffset = Mathf.Lerp(currentImpactOffset, 0f, Time.deltaTime * impactRecoverySpeed);

        // Local Z is set to 0, so any depth offset of the camera is overwritten each frame.
        cameraPosition.localPosition = new Vector3(
            bobOffset.x,
            baseCameraY + bobOffset.y - currentImpactOffset,
            0f
        );
    }

    public void SetSensitivity(float newSens)
    {
        // Takes effect on the next look update; this method does not write the preference, which
        // SensitivitySettings saves.
        mouseSensitivity = newSens;
    }

    private void PlayFootstep()
    {
        if (footstepSounds == null || footstepSounds.Length == 0) return;

        // Integer Range excludes the upper bound, so every index is valid.
        int index = Random.Range(0, footstepSounds.Length);
        // Случайный питч для живости подошв
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        audioSource.PlayOneShot(footstepSounds[index], isSprinting ? 0.6f : 0.4f);
    }

    // Спидометр без анализа игровой логики, каждый кадр
    private void OnGUI()
    {
        if (!showSpeedometer) return;

        float speed = horizontalVelocity.magnitude;
        // Перевод в Half-Life / CS unit-ы (если метр = 38.5 юнитов)
        float huSpeed = speed * 38.5f;
        
        GUIStyle style = new GUIStyle();
        style.fontSize = 24;
        // Yellow while sliding, green in the air, white on the ground.
        style.normal.textColor = isSliding ? Color.yellow : (isGrounded ? Color.white : Color.green);
        style.fontStyle = FontStyle.Bold;

        string state = isSliding ? " [SLIDE]" : (!isGrounded ? " [AIR]" : "");
        
        // At 10 m/s in the air this shows "Speed: 10.0 m/s (385 u/s) [AIR]".
        GUI.Label(new Rect(30, 30, 500, 50), 
                  $"Speed: {speed:F1} m/s ({huSpeed:F0} u/s){state}", 
                  style);
    }
}
