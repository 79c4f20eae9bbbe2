using UnityEngine;

public class WaspMove : MonoBehaviour
{
    [Header("Movement Settings")]
    public Transform leftPoint;      // левая точка движения
    public Transform rightPoint;     // правая точка движения
    public float horizontalSpeed = 1f;    // горизонтальная скорость
    public float verticalAmplitude = 0.5f; // амплитуда вертикального движения
    public float verticalFrequency = 2f;   // частота вертикального движения
    public bool startMoving = true;   // начал ли движение
    
    [Header("Attack Settings")]
    public int damageAmount = 1;      // урон, который наносит оса
    public float attackCooldown = 1f; // время между атаками
    public float attackRange = 0.5f;  // радиус атаки
    
    [Header("Death Settings")]
    public Animator animator;          // аниматор осы
    public GameObject deathEffect;     // эффект смерти (временный)
    
    private bool movingToRight = true;
    private float journeyLength;      // общая длина пути
    private float startTime;          // время начала движения к цели
    private bool isMoving = false;    // движется ли оса
    private Vector3 startPosition;    // начальная позиция текущего движения
    private Vector3 endPosition;      // конечная позиция текущего движения
    private float lastAttackTime;     // время последней атаки
    private bool isAlive = true;      // жива ли оса
    
    // Компоненты
    private Rigidbody2D rb;
    
    private void Start()
    {
        // Проверяем, что точки заданы
        if (leftPoint == null || rightPoint == null)
        {
            Debug.LogError("Не заданы точки движения осы!");
            enabled = false;
            return;
        }
        
        // Устанавливаем начальную позицию на левую точку
        transform.position = leftPoint.position;
        
        // Рассчитываем общую длину пути
        journeyLength = Vector3.Distance(leftPoint.position, rightPoint.position);
        
        // Получаем компоненты
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        
        rb = GetComponent<Rigidbody2D>();
    }
    
    private void Update()
    {
        // Если оса мертва - не выполняем логику
        if (!isAlive)
            return;
            
        // Если движение не начато - не двигаемся
        if (!startMoving)
            return;
        
        // Если нет пути - не двигаемся
        if (journeyLength <= 0)
            return;
            
        // Логика движения
        HandleMovement();
        
        // Логика атаки
        HandleAttack();
    }
    
    private void HandleMovement()
    {
        if (!isMoving)
        {
            isMoving = true;
            startTime = Time.time;
        }
        
        // Текущая и целевая точка
        startPosition = movingToRight ? leftPoint.position : rightPoint.position;
        endPosition = movingToRight ? rightPoint.position : leftPoint.position;
        
        // Прогресс по пути (0 - 1)
        float fractionOfJourney = (Time.time - startTime) * horizontalSpeed / journeyLength;
        
        // Позиция по горизонтали (линейная интерполяция)
        Vector3 centerPosition = Vector3.Lerp(startPosition, endPosition, fractionOfJourney);
        
        // Позиция по вертикали (синусоида)
        float verticalOffset = Mathf.Sin((Time.time - startTime) * verticalFrequency) * verticalAmplitude;
        
        // Итоговая позиция с учетом вертикального смещения
        Vector3 targetPosition = centerPosition + Vector3.up * verticalOffset;
        
        // Применяем позицию
        transform.position = targetPosition;
        
        // Поворачиваем осу в направлении движения
        if (movingToRight)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        
        // Если достигли конечной точки - меняем направление
        if (fractionOfJourney >= 1)
        {
            movingToRight = !movingToRight;
            startTime = Time.time;
        }
    }
    
    private void HandleAttack()
    {
        // Проверяем таймер атаки
        if (Time.time - lastAttackTime < attackCooldown)
            return;
        
        // Проверяем столкновение с игроком
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, attackRange);
        foreach (Collider2D collider in hitColliders)
        {
            if (collider.CompareTag("Player"))
            {
                AttackPlayer(collider.transform);
                // Only the first player collider in range is attacked per check.
                return;
            }
        }
    }
    
    private void AttackPlayer(Transform player)
    {
        // Наносим урон игроку
        Hero heroScript = player.GetComponent<Hero>();
        // The cooldown is reset only when damage is applied, so a dead or scriptless player leaves
        // the next check open.
        if (heroScript != null && heroScript.isAlive)
        {
            heroScript.TakeDamage(damageAmount);
            
            // Оттолкновение при атаке
            Vector2 knockbackDirection = (player.position - transform.position).normalized;
            Rigidbody2D playerRb = player.GetComponent<Rigidbody2D>();
            if (playerRb != null)
            {
                // Velocity is cleared first so the impulse of 3 gives the same push whatever the
                // player's current motion.
                playerRb.linearVelocity = Vector2.zero;
                playerRb.AddForce(knockbackDirection * 3f, ForceMode2D.Impulse);
            }
            
            lastAttackTime = Time.time;
            Debug.Log("Wasp attacked player!");
        }
    }
    
    public void DeactivateWasp()
    {
        // The guard makes repeated calls harmless; effects and destruction are scheduled once.
        if (!isAlive) return;
        
        isAlive = false;
        
        // Отключаем физику и коллайдеры
        Collider2D[] colliders = GetComponents<Collider2D>();
        foreach (Collider2D col in colliders)
        {
            col.enabled = false;
        }
        
        if (rb != null)
        {
            rb.linearVelocity = Vector2.zero;
            rb.gravityScale = 0;
            rb.isKinematic = true;
        }
        
        
        // Останавливаем все корутины
        StopAllCoroutines();
        
        
        // Визуальные эффекты
        if (deathEffect != null)
        {
            Instantiate(deathEffect, transform.position, Quaternion.identity);
        }
        
        if (animator != null)
        {
            animator.SetTrigger("Die");
        }
        else // если аниматора нет - мигаем и исчезаем
        {
            StartCoroutine(DeathAnimation());
        }

        // Destruction is scheduled regardless of the animator path; the 0.9 second delay matches
        // the blink loop length.
        StartCoroutine(DestroyAfterDelay());
        
        Debug.Log("Wasp deactivated via remote - exploded!");
    }
    
    
    private System.Collections.IEnumerator DeathAnimation()
    {
        // Простой эффект смерти

        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            float timer = 0f;
            while (timer < 0.9f)
            {
                // Мигание
                float alpha = Mathf.PingPong(timer * 10f, 1f);
                Color color = spriteRenderer.color;
                color.a = alpha;
                spriteRenderer.color = color;
                
                timer += Time.deltaTime;
                yield return null;
            }
            
            // Исчезновение
            Color finalColor = spriteRenderer.color;
            finalColor.a = 0f;
            spriteRenderer.color = finalColor;
        }
    }
    
    private System.Collections.IEnumerator DestroyAfterDelay()
    {
        yield return new WaitForSeconds(0.9f);
        Destroy(gameObject);
    }
    
    // Визуализация в редакторе
    private void OnDrawGizmos()
    {
        if (leftPoint != null && rightPoint != null)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(leftPoint.position, rightPoint.position);
            Gizmos.DrawSphere(leftPoint.position, 0.1f);
            Gizmos.DrawSphere(rightPoint.position, 0.1f);
            
            // Визуализация синусоиды
            DrawWaveTrajectory();
        }
        
        // Радиус атаки
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);
    }
    
    private void DrawWaveTrajectory()
    {
        if (leftPoint == null || rightPoint == null)
            return;
            
        Gizmos.color = Color.red;
        int segments = 20;
        Vector3 prevPoint = leftPoint.position;
        
        for (int i = 1; i <= segments; i++)
        {
            float t = (float)i / segments;
            Vector3 linearPos = Vector3.Lerp(leftPoint.position, rightPoint.position, t);
            // The preview spans frequency full waves over the path, which matches runtime motion
            // only when the leg time fits that ratio.
            float verticalOffset = Mathf.Sin(t * Mathf.PI * 2 * verticalFrequency) * verticalAmplitude;
            Vector3 currentPoint = linearPos + Vector3.up * verticalOffset;
            
            Gizmos.DrawLine(prevPoint, currentPoint);
            prevPoint = currentPoint;
        }
    }
}
