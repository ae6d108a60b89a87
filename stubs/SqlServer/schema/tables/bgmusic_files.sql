-- Background music files of a profile: bgmusic_num the play sequence, bgmusic_prime_flag the default file,
-- status_flag active.
create table bgmusic_files (
    bgmusicfileid serial primary key,
    profile_id int not null,
    user_id int,
    bgmusic_num int not null default 0,
    profile_bgmusic_path varchar(1000),
    bgmusic_prime_flag boolean not null default false,
    status_flag boolean not null default true,
    playfile varchar(1000),
    createduser int,
    createddate timestamp not null default now(),
    modifieduser int,
    modifieddate timestamp
);
