-- Database store of the upload service (StorageType Database, PostgreSQL): one row per stored file.
create table if not exists upload_file (
    id bigserial primary key,
    file_name varchar(1024) not null unique,
    content bytea not null
);
