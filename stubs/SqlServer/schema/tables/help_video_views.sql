-- Views of help videos (help_videos.help_id) by profiles.
create table help_video_views (
    id serial primary key,
    videoid int not null,
    profileid int,
    vieweddate timestamp not null default now()
);
