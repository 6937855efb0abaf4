/*
 * Stand-in for the Windows multimedia timer of winmm.dll under Mono, which has none: built into
 * libwinmm.so beside the assemblies. timeSetEvent starts a thread that calls the callback after
 * each interval, once or periodically as fuEvent says, until timeKillEvent stops it.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <time.h>

#define TIME_PERIODIC 1
#define MAX_TIMERS 64

typedef void (*TimerCallback)(uint32_t id, uint32_t msg, uintptr_t user, uintptr_t rsv1, uintptr_t rsv2);

typedef struct {
    uint32_t id;
    uint32_t delay;
    int periodic;
    TimerCallback proc;
    uintptr_t user;
    volatile int stopped;
    int self_free;
    pthread_t thread;
} Timer;

static Timer *timers[MAX_TIMERS];
static uint32_t next_id = 1;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static void add_ms(struct timespec *t, uint32_t ms)
{
    t->tv_sec += ms / 1000;
    t->tv_nsec += (long)(ms % 1000) * 1000000L;
    if (t->tv_nsec >= 1000000000L) {
        t->tv_sec++;
        t->tv_nsec -= 1000000000L;
    }
}

static void *run(void *arg)
{
    Timer *t = arg;
    struct timespec due;
    clock_gettime(CLOCK_MONOTONIC, &due);
    do {
        add_ms(&due, t->delay);
        while (clock_nanosleep(CLOCK_MONOTONIC, TIMER_ABSTIME, &due, NULL) != 0 && !t->stopped)
            ;
        if (t->stopped)
            break;
        t->proc(t->id, 0, t->user, 0, 0);
    } while (t->periodic && !t->stopped);
    if (t->self_free)
        free(t);
    return NULL;
}

uint32_t timeSetEvent(uint32_t delay, uint32_t resolution, TimerCallback proc, uintptr_t user, uint32_t fuEvent)
{
    (void)resolution;
    if (!proc || delay == 0)
        return 0;
    Timer *t = calloc(1, sizeof *t);
    if (!t)
        return 0;
    t->delay = delay;
    t->periodic = (fuEvent & TIME_PERIODIC) != 0;
    t->proc = proc;
    t->user = user;

    pthread_mutex_lock(&lock);
    int slot = -1;
    for (int i = 0; i < MAX_TIMERS && slot < 0; i++)
        if (!timers[i])
            slot = i;
    if (slot >= 0) {
        t->id = next_id++;
        timers[slot] = t;
    }
    pthread_mutex_unlock(&lock);
    if (slot < 0 || pthread_create(&t->thread, NULL, run, t) != 0) {
        pthread_mutex_lock(&lock);
        if (slot >= 0)
            timers[slot] = NULL;
        pthread_mutex_unlock(&lock);
        free(t);
        return 0;
    }
    return t->id;
}

uint32_t timeKillEvent(uint32_t id)
{
    Timer *t = NULL;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < MAX_TIMERS; i++)
        if (timers[i] && timers[i]->id == id) {
            t = timers[i];
            timers[i] = NULL;
        }
    pthread_mutex_unlock(&lock);
    if (!t)
        return 97; /* MMSYSERR_INVALPARAM */
    t->stopped = 1;
    if (pthread_equal(t->thread, pthread_self())) {
        /* killed from its own callback: the thread frees the timer when it returns */
        t->self_free = 1;
        pthread_detach(t->thread);
        return 0;
    }
    pthread_join(t->thread, NULL);
    free(t);
    return 0;
}
